/*
 * Static state shared by every scene of the game. The menu scripts write the sound flag and the
 * chosen mission. The loading scene resets most of the other fields before a mission starts.
 * During play, the player script reads the pause and level-end flags and writes the aim angle and
 * health. Each field starts at its declared value the first time the class is used.
 */
using UnityEngine;

namespace GlobalInfo
{
	public static class MainGameInfo
	{
		/// <summary>
		/// Because this is static, the main menu's sound toggle survives scene loads, and the
		/// loading-scene reset does not change it.
		/// </summary>
		public static bool soundFlag = true;
		public static bool musicFlag = true;
		public static float chHor_Speed;
		public static float chVer_Speed;
		public static float scrHor_Speed;
		public static float scrVer_Speed;
		/// <summary>
		/// Signed elevation in degrees, written every LateUpdate by the player for the M4, Ak47 and
		/// Aoc weapon types: positive when the aim point is above muzzle height, negative when it
		/// is below.
		/// </summary>
		public static float m4_vertAngle;
		public static float whiteEagle_vertAngle;
		public static float gameTime;		
		public static float distanceToTarget;
		public static bool fireLaunchedFlag = false;				
		public static bool pauseFlag = false;
		public static bool aimFlag = false;
		public static bool shotPeriod = false;
		public static bool sitFlag = false;
		public static bool reloading = false;
		public static bool clearEnemies = false;
		public static bool vehicleExplosionFlag = false;
		public static bool meleeAttackingFlag = false;
		public static bool animActionFlag = false;
		public static bool levelComplete = false;
		public static bool levelFail = false;
		public static bool switchWeapon = false;
				
		public static bool aimReady = false;
		public static bool specialCam = false;
		public static bool autoAim = false;
		public static bool readyToShot = false;
		public static Vector2 crossHair_Pos = Vector2.zero;
		public static int bulletCounter = 0;
		public static int grenadeCount = 0;
		public static int currentBulletCount = 0;
		public static int currentGrenadeCount = 0;
		/// <summary>
		/// Zero-based: mission button N stores N-1 before the loading scene loads, and the reset
		/// there does not touch this field.
		/// </summary>
		public static int currentMission = 0;
		public static int destroyedVehicleCount = 0;
		public static int maxLevelIndex;
		public static Vector3 targetPos;
		public static Vector3 aimedPos = Vector3.zero;
		public static WeaponType currentWeaponType = WeaponType.M4;
		public static bool isInTrigger = false;
		public static float health = 100;
		public static float m4_Health_Damage = 3;
		public static float ak_Health_Damage = 2.5f;
		public static float white_Health_Damage = 10;
		public static float grenade_Health_Damage = 100;
	}
}
