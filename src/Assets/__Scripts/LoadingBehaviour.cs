/*
 * Runs on the loading scene. It clears the shared gameplay state left by any earlier mission, then
 * loads scene 4 at once. Because the reset runs first, the next scene starts with full health,
 * zeroed counters, speeds and positions, every action flag off and the M4 selected.
 */
using UnityEngine;

public class LoadingBehaviour : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Reset();
		Application.LoadLevel(4);		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Restores the per-mission fields of MainGameInfo to their declared starting values. It does
	/// not touch soundFlag, musicFlag, currentMission or maxLevelIndex. That way the sound choices
	/// and the mission picked on the select screen carry over into the gameplay scene.
	/// </summary>
	void Reset()
	{
		GlobalInfo.MainGameInfo.chHor_Speed = 0;
		GlobalInfo.MainGameInfo.chVer_Speed = 0;
		GlobalInfo.MainGameInfo.scrHor_Speed = 0;
		GlobalInfo.MainGameInfo.scrVer_Speed = 0;
		GlobalInfo.MainGameInfo.m4_vertAngle = 0;
		GlobalInfo.MainGameInfo.whiteEagle_vertAngle = 0;		
		GlobalInfo.MainGameInfo.health = 100;
		GlobalInfo.MainGameInfo.gameTime = 0;		
		GlobalInfo.MainGameInfo.distanceToTarget = 0;
		GlobalInfo.MainGameInfo.fireLaunchedFlag = false;		
		GlobalInfo.MainGameInfo.pauseFlag = false;		
		GlobalInfo.MainGameInfo.aimFlag = false;
		GlobalInfo.MainGameInfo.shotPeriod = false;
		GlobalInfo.MainGameInfo.sitFlag = false;
		GlobalInfo.MainGameInfo.reloading = false;
		GlobalInfo.MainGameInfo.vehicleExplosionFlag = false;		
		GlobalInfo.MainGameInfo.meleeAttackingFlag = false;
		GlobalInfo.MainGameInfo.animActionFlag = false;
		GlobalInfo.MainGameInfo.levelComplete = false;		
		GlobalInfo.MainGameInfo.aimReady = false;		
		GlobalInfo.MainGameInfo.specialCam = false;
		GlobalInfo.MainGameInfo.autoAim = false;		
		GlobalInfo.MainGameInfo.readyToShot = false;
		GlobalInfo.MainGameInfo.crossHair_Pos = Vector2.zero;
		GlobalInfo.MainGameInfo.bulletCounter = 0;
		GlobalInfo.MainGameInfo.grenadeCount = 0;
		GlobalInfo.MainGameInfo.currentBulletCount = 0;
		GlobalInfo.MainGameInfo.currentGrenadeCount = 0;
		GlobalInfo.MainGameInfo.destroyedVehicleCount = 0;
		GlobalInfo.MainGameInfo.clearEnemies = false;
		GlobalInfo.MainGameInfo.targetPos = Vector3.zero;
		GlobalInfo.MainGameInfo.switchWeapon = false;
		GlobalInfo.MainGameInfo.aimedPos = Vector3.zero;
		GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
		GlobalInfo.MainGameInfo.m4_Health_Damage = 3;
		GlobalInfo.MainGameInfo.white_Health_Damage = 10;
		GlobalInfo.MainGameInfo.grenade_Health_Damage = 100;
		GlobalInfo.MainGameInfo.readyToShot = false;
		GlobalInfo.MainGameInfo.levelFail = false;
	}
}
