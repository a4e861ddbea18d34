/*
 * Runs one mission scene from start to finish: it places the player, sets the mission's ammo,
 * grenades and timer, plays a skippable briefing, then each frame turns touch input into look and
 * move speeds, fires on a fixed interval while the fire button is held, and updates the HUD. All
 * game state is shared through the static GlobalInfo.MainGameInfo object, which the character
 * scripts read and which this class writes; pauseFlag gates nearly every action. Once a second it
 * checks for success (no enemies left under the mission's group) or failure (time or health out),
 * then shows fading result panels. Menu, replay and next-level buttons save progress and reload a
 * scene by build index.
 */
using UnityEngine;
using System.Collections;
using com.ootii.AI.Controllers;
using com.ootii.Cameras;


public class GameManager : MonoBehaviour {

	private bool finalMission;
	/// <summary>
	/// Scales the raw look axes before clamping; with an axis value of 10 at a 0.016 s frame, 10 ×
	/// 0.016 × 3 gives 0.48.
	/// </summary>
	public float touchInterpolation = 3f;
	/// <summary>
	/// Seconds between automatic shots while the fire button is held, and also the delay before
	/// readyToShot is first raised.
	/// </summary>
	public float shot_Range = 0.3f;
	/// <summary>
	/// Time accumulated since the scene started running; once it passes shot_Range readyToShot is
	/// set, and nothing in this class resets it.
	/// </summary>
	private float shotTimeCount;
	/// <summary>
	/// Time accumulated toward the next shot; reset to zero only when a shot tick fires, so a
	/// partial wait carries over from one burst to the next.
	/// </summary>
	private float shotDelay_Time;
	/// <summary>
	/// Accumulates frame time so the win and loss checks run about once per second instead of every
	/// frame.
	/// </summary>
	float checkLevelTime;
	float uiDisplayValue;
	float uiTimeValue;
	/// <summary>
	/// Set when a mission is won, so replay can undo the mission increment done by LevelCleared.
	/// </summary>
	bool missionSuccess;
	
	public TouchController myTouchController;
	public Transform mainCharacter;
	public GameObject typewriterEffect;
	
	public GameObject bulletTrail;
	public GameObject bulletParticle;
	public GameObject aocBulletTrail;
	public GameObject aocBulletParticle;
	public GameObject heliBulletTrail;
	public GameObject heliBulletParticle;
	public GameObject concreteImpactParticle;
	public GameObject metalImpactParticle;
	public GameObject woodImpactParticle;
	public GameObject railwaystationImpactParticle;
	
	/// <summary>
	/// Set by OnSkip so the briefing coroutine exits after its wait instead of running the setup a
	/// second time.
	/// </summary>
	private bool skipFlag;
	private Ray tpCenterScreenRay;
	/// <summary>
	/// Makes the success branch in CheckLevelObjectives run only once.
	/// </summary>
	private bool levelFinished;
	/// <summary>
	/// Built in Start as every layer except layer 10, so the aim ray passes through that layer.
	/// </summary>
	private int layerMask;
	/// <summary>
	/// Last aim raycast result; the shot logic in Update reuses it, so impacts and damage go to
	/// whatever the crosshair last hit.
	/// </summary>
	RaycastHit hitInfo;
	/// <summary>
	/// True when the last aim ray hit a collider; impacts and damage are applied only then.
	/// </summary>
	private bool raycastFlag;
	private Vector2 temp;
	
	Vector3 meleePos = Vector3.zero;
	private Collider[] findColliders;
	public GameObject cameraHandler;
	
	/// <summary>
	/// One entry per mission index; a mission counts as cleared when its entry has no children
	/// left.
	/// </summary>
	public GameObject[] levelMembers;
	public GameObject[] levelEnvironment;
	public GameObject grenadeOffset;

	public GameObject miniMap;
	public GameObject aimSprite;
	public GameObject objectiveCompleteLabel;
	
	public GameObject mainUIPanel;
	public GameObject pausePanel;
	public GameObject clearPanel;
	public GameObject failPanel;
	public GameObject backgroundPanel;
	public GameObject comingSoonPanel;
	public GameObject bottomRightPanel;
	public GameObject grenadeButton;
	
	public UILabel missionNumber;
	public UILabel bulletAmmo_Label;
	public UILabel grenadeAmmo_Label;
	public UILabel time_Label;
	public UILabel level_Fails_no_Health;
	public UILabel level_Fails_no_Time;
	
	public UISlider healthBar;
	
	public GameObject switchWeaponButton;
	public GameObject blackPanel;
	public GameObject buttonSoundObject;
	
	public GameObject finalMissionBriefingObject;
	public GameObject finalActionCamera;
	
	/// <summary>
	/// Spawn points indexed by mission number; it must have an entry for every mission that can be
	/// loaded.
	/// </summary>
	public Transform[] initPos;
	
	private bool briefingFinishFlag;
	
	public GameObject actionCamera;
	
	/// <summary>
	/// Briefing cameras and panels, indexed by mission number, shown only until the briefing ends
	/// or is skipped.
	/// </summary>
	public GameObject[] missionBriefingsCam;
	public GameObject[] missionBriefingsUI;
	
	public AudioClip human_m16_singleShot;
	public AudioClip helicopterSound;
	public AudioClip human_greande_Attacking;
	public AudioClip human_running_Sound;
	public AudioClip human_meleeAttacking;
	public AudioClip human_reloading;
	public AudioClip levelSuccess;
	public AudioClip levelFailure;
  	/// <summary>
  	/// Taken from the main camera in Start and used for footsteps, shots, reloads and result
  	/// sounds.
  	/// </summary>
  	AudioSource mainAudioSource;
	
	
	/// <summary>
	/// Moves the character to the current mission's spawn point before Start runs.
	/// </summary>
	void Awake()
	{			
		mainCharacter.transform.position = initPos[GlobalInfo.MainGameInfo.currentMission].position;
		mainCharacter.transform.rotation = initPos[GlobalInfo.MainGameInfo.currentMission].rotation;
		
	}

	/// <summary>
	/// Sets up the mission after a 0.05 s wait: gameplay is paused and touch controls hidden until
	/// the briefing ends, global volume follows the sound setting, and the per-mission switch fills
	/// ammo, grenades, weapon and time limit and turns on that mission's enemies and environment.
	/// Missions 0 to 6 all start with 30 M4 rounds; mission 2 gets 3 grenades and the grenade
	/// button, mission 6 gets 100 s, the rest 120 s. Any other mission index leaves these globals
	/// unchanged.
	/// </summary>
	IEnumerator Start () {
		
		yield return new WaitForSeconds(0.05f);
		// Moves the button sound under the main camera so it plays at the listener.
		buttonSoundObject = GameObject.Find("ButtonSound");
		buttonSoundObject.transform.parent = Camera.main.transform;
		finalMission = false;
		GlobalInfo.MainGameInfo.isInTrigger = false;
		mainUIPanel.SetActive(false);
		GlobalInfo.MainGameInfo.pauseFlag = true;
		myTouchController.gameObject.SetActive(false);
		actionCamera.SetActive(true);
		briefingFinishFlag = false;
		// Without an AudioSource on the main camera mainAudioSource stays null, and the later
		// sound calls on it would throw.
		if (Camera.main.GetComponent<AudioSource>() != null)
		{
			mainAudioSource = Camera.main.GetComponent<AudioSource>();
		}
		
		if(GlobalInfo.MainGameInfo.soundFlag){
			AudioListener.volume = 1;
		}else{
			AudioListener.volume = 0;
		}
		
		switch(GlobalInfo.MainGameInfo.currentMission)
		{
			case 0:
				switchWeaponButton.SetActive(false);				
				GlobalInfo.MainGameInfo.currentBulletCount = 30;
				GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
				GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
				GlobalInfo.MainGameInfo.gameTime = 120f;
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
           		break;
			case 1:
				switchWeaponButton.SetActive(false);				
				GlobalInfo.MainGameInfo.currentBulletCount = 30;
				GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
				GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
				GlobalInfo.MainGameInfo.gameTime = 120f;
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
                break;
			case 2:
				grenadeOffset.SetActive(true);
				switchWeaponButton.SetActive(false);				
				GlobalInfo.MainGameInfo.currentBulletCount = 30;
				GlobalInfo.MainGameInfo.currentGrenadeCount = 3;
				GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
				GlobalInfo.MainGameInfo.gameTime = 120f;
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				grenadeButton.SetActive(true);
                break;
			case 3:
				switchWeaponButton.SetActive(false);				
				GlobalInfo.MainGameInfo.currentBulletCount = 30;
				GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
				GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
				GlobalInfo.MainGameInfo.gameTime = 120f;
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);				
                break;
			case 4:
				switchWeaponButton.SetActive(false);				
				GlobalInfo.MainGameInfo.currentBulletCount = 30;
				GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
				GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
				GlobalInfo.MainGameInfo.gameTime = 120f;
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);				
                break;
			case 5:
				switchWeaponButton.SetActive(false);				
				GlobalInfo.MainGameInfo.currentBulletCount = 30;
				GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
				GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
				GlobalInfo.MainGameInfo.gameTime = 120f;
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);				
                break;
			case 6:
				switchWeaponButton.SetActive(false);				
				GlobalInfo.MainGameInfo.currentBulletCount = 30;
				GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
				GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
				GlobalInfo.MainGameInfo.gameTime = 100f;
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
				levelEnvironment[GlobalInfo.MainGameInfo.currentMission].SetActive(true);					
                break;
		}
		StartCoroutine(MissionBriefing());
		
		// 1 << 10 is 1024; inverting it sets every bit except bit 10, so the aim raycast ignores
		// only layer 10.
		layerMask = 0x000000001<<10;
		layerMask = ~layerMask;
	}
	
	
	/// <summary>
	/// Shows the mission's briefing camera, panel and text effect for 10.5 s, then hands control to
	/// the player: enables the character's controller, the camera rig and the character, hides the
	/// briefing camera, shows the HUD and touch controls, and clears pauseFlag. OnSkip performs the
	/// same handover early and sets skipFlag so this coroutine stops after the wait.
	/// </summary>
	IEnumerator MissionBriefing()
	{
		
		missionBriefingsUI[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
		missionBriefingsCam[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
		typewriterEffect.SetActive(true);
		
		yield return new WaitForSeconds(10.5f);
		
		if (skipFlag)
		{
			yield break; 
		}
		typewriterEffect.SetActive(false);
		missionBriefingsUI[GlobalInfo.MainGameInfo.currentMission].SetActive(false);
		missionBriefingsCam[GlobalInfo.MainGameInfo.currentMission].SetActive(false);
		miniMap.SetActive(true);
		switch(GlobalInfo.MainGameInfo.currentMission)
		{
			case 0: 
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
           		break;
			case 1:
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
                break;
			case 2:
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
                break;
			case 3:
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);				
                break;
			case 4:
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);				
                break;
			case 5:
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);				
                break;
			case 6:
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);		
                break;
		}
		
		actionCamera.SetActive(false);
		mainUIPanel.SetActive(true);
		myTouchController.gameObject.SetActive(true);
		GlobalInfo.MainGameInfo.pauseFlag = false;
		briefingFinishFlag = true;
		missionNumber.gameObject.SetActive(true);
		// Mission numbers are shown one-based, so mission index 0 displays as "Mission 1".
		missionNumber.text = "Mission " + (GlobalInfo.MainGameInfo.currentMission+1);
	}
	
	/// <summary>
	/// Per-frame loop. During the briefing a click skips it and nothing else runs; Escape toggles
	/// pause unless the level has ended; while paused the rest is skipped, which also freezes the
	/// timer and the once-per-second win/loss checks.
	/// </summary>
	void Update () {
		
		// Only true between Start and the end of the briefing, since both the briefing and OnSkip
		// set briefingFinishFlag.
		if (GlobalInfo.MainGameInfo.pauseFlag && !briefingFinishFlag)
		{
			if(Input.GetMouseButtonDown(0))
			{
				OnSkip();	
			}
			return;	
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{	
			if(GlobalInfo.MainGameInfo.levelComplete || GlobalInfo.MainGameInfo.levelFail)
			{
				return;
			}
			if(GlobalInfo.MainGameInfo.pauseFlag)
			{
				OnResumeButtonClicked();
			}
			else
			{
				OnPauseButtonClicked();
			}	
		}	
		
		if (GlobalInfo.MainGameInfo.pauseFlag)
		{
			return;	
		}
		
		shotTimeCount += Time.deltaTime;
		
		if(shotTimeCount > shot_Range)
		{
			GlobalInfo.MainGameInfo.readyToShot = true;
		}
		
		// Look speeds scale with frame time and touchInterpolation; move speeds are halved, so a
		// full stick of 1 gives 0.5. All four are then clamped to the range -1 to 1.
		GlobalInfo.MainGameInfo.scrHor_Speed = myTouchController.GetAxis("Mouse X") * Time.deltaTime * touchInterpolation;
        GlobalInfo.MainGameInfo.scrVer_Speed = myTouchController.GetAxis("Mouse Y") * Time.deltaTime * touchInterpolation;
        GlobalInfo.MainGameInfo.chVer_Speed = myTouchController.GetAxis("Vertical") * 0.5f;
        GlobalInfo.MainGameInfo.chHor_Speed = myTouchController.GetAxis("Horizontal") * 0.5f;
		
		GlobalInfo.MainGameInfo.scrHor_Speed = Mathf.Clamp(GlobalInfo.MainGameInfo.scrHor_Speed, -1, 1);
		GlobalInfo.MainGameInfo.scrVer_Speed = Mathf.Clamp(GlobalInfo.MainGameInfo.scrVer_Speed, -1, 1);
		GlobalInfo.MainGameInfo.chVer_Speed = Mathf.Clamp(GlobalInfo.MainGameInfo.chVer_Speed, -1, 1);
		GlobalInfo.MainGameInfo.chHor_Speed = Mathf.Clamp(GlobalInfo.MainGameInfo.chHor_Speed, -1, 1);
		
		// Any movement starts the running clip if the source is idle; standing still pauses the
		// source.
		if(GlobalInfo.MainGameInfo.chVer_Speed != 0 || GlobalInfo.MainGameInfo.chHor_Speed != 0){
			if(!mainAudioSource.isPlaying){
				mainAudioSource.volume = 1;
				mainAudioSource.clip = human_running_Sound;
				mainAudioSource.Play();
			
			}
		}else{
			if(GlobalInfo.MainGameInfo.chVer_Speed + GlobalInfo.MainGameInfo.chHor_Speed == 0 && mainAudioSource != null){
			mainAudioSource.Pause();
		}
	}
		if(myTouchController.GetButtonDown("FireButton"))
		{
			OnShotPressed();	
		}
		if(myTouchController.GetButtonUp("FireButton"))
		{
			OnShotReleased();	
		}
		// Aiming is updated only while standing; while sitting, targetPos and hitInfo keep their
		// last values.
		if (GlobalInfo.MainGameInfo.sitFlag == false)
		{
			// A ray through the screen center; targetPos is the hit point, or 200 units along the
			// ray when nothing is hit, while aimedPos is always the 200-unit point.
			tpCenterScreenRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f));
			if (Physics.Raycast(tpCenterScreenRay, out hitInfo, Mathf.Infinity, layerMask))
			{
				GlobalInfo.MainGameInfo.targetPos = hitInfo.point;
				raycastFlag = true;
			}
			else
			{
				GlobalInfo.MainGameInfo.targetPos = tpCenterScreenRay.GetPoint(200f);
				raycastFlag = false;
			}
			
			GlobalInfo.MainGameInfo.aimedPos = tpCenterScreenRay.GetPoint(200f);
			
			// Changing sprite color
			if (raycastFlag)
			{
				// The crosshair turns red over a collider tagged AIPlayer and white otherwise.
				if (hitInfo.collider.CompareTag("AIPlayer"))
				{
					aimSprite.GetComponent<UISprite>().color = new Color(0.8f,0.1f,0.1f,1f);
				}
				else
				{
					aimSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
				}
			}
			else
			{
				aimSprite.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
			}
		}
		
		// Automatic fire: while the trigger is held and no reload is running, a shot fires each
		// time shotDelay_Time reaches shot_Range. At 0.3 s a full 30-round magazine lasts about 9
		// s.
		if (GlobalInfo.MainGameInfo.shotPeriod && GlobalInfo.MainGameInfo.reloading == false)
		{
			
			shotDelay_Time += Time.deltaTime;
			
			if (shotDelay_Time >= shot_Range )
			{
				shotDelay_Time = 0f;
				
				if (GlobalInfo.MainGameInfo.currentBulletCount > 0)
				{
					GlobalInfo.MainGameInfo.currentBulletCount--;
					
					// Each of these weapon types other than Ak47 plays the single-shot clip; Ak47
					// sets the volume but plays no shot sound here.
					if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Ak47 ||
						GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4   ||
						GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc  ||
						GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Gattling)
					{	
						mainAudioSource.volume = 1f;
						
						if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
						{
							mainAudioSource.PlayOneShot(human_m16_singleShot);
						}
						else if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Gattling)
						{
							mainAudioSource.PlayOneShot(human_m16_singleShot);	
						}
						else if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc)
						{
							mainAudioSource.PlayOneShot(human_m16_singleShot);	
						}
					}
				}
				else
				{
					OnShotReleased();
					GlobalInfo.MainGameInfo.shotPeriod = false;
					if(GlobalInfo.MainGameInfo.currentMission == 0)
					{
						// Mission 0 gets no refill and returns from Update, so the rest of this
						// frame (HUD, timer, level checks) is skipped.
						return;
					}
					else
					{
						switch (GlobalInfo.MainGameInfo.currentWeaponType)
						{
							case GlobalInfo.WeaponType.M4:
								GlobalInfo.MainGameInfo.currentBulletCount = 30;
								mainAudioSource.PlayOneShot(human_reloading);
								break;
							
							case GlobalInfo.WeaponType.White_Eage:
								GlobalInfo.MainGameInfo.currentBulletCount = 7;
								break;
							
							case GlobalInfo.WeaponType.Ak47:
								mainAudioSource.PlayOneShot(human_reloading);
								GlobalInfo.MainGameInfo.currentBulletCount = 35;
								break;
							
							case GlobalInfo.WeaponType.Aoc:
								// For Aoc the aim is toggled before refilling.
								OnAimPressed();
								mainAudioSource.PlayOneShot(human_reloading);
								GlobalInfo.MainGameInfo.currentBulletCount = 30;
								break;
							default:
								break;
						}		
					}
					GlobalInfo.MainGameInfo.reloading = true;
					mainCharacter.SendMessage("OnCharacterReload", SendMessageOptions.DontRequireReceiver);
				}
				
				// Impacts use the last aim hit; effects spawn 0.3 units above targetPos by surface
				// tag, and AIPlayer colliders receive OnDamage with the hit point. This also runs
				// on the empty-magazine tick.
				if (raycastFlag)
				{
					if (hitInfo.collider.CompareTag("Sand"))
					{
						Instantiate(concreteImpactParticle, GlobalInfo.MainGameInfo.targetPos + new Vector3(0,0.3f,0), Quaternion.identity);
					}
					if(hitInfo.collider.CompareTag("Metal"))
					{
						Instantiate(metalImpactParticle, GlobalInfo.MainGameInfo.targetPos + new Vector3(0,0.3f,0), Quaternion.identity);
					}
					if(hitInfo.collider.CompareTag("Wood"))
					{
						Instantiate(woodImpactParticle, GlobalInfo.MainGameInfo.targetPos + new Vector3(0,0.3f,0), Quaternion.identity);
					}
					if (hitInfo.collider.CompareTag("AIPlayer"))
					{
						hitInfo.collider.gameObject.SendMessage("OnDamage", hitInfo.point, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		
		// The ammo text shows count over magazine size; mission 0 shows the bare count for M4,
		// White_Eage leaves the label unchanged, and any other weapon shows the count over 500.
		switch(GlobalInfo.MainGameInfo.currentWeaponType)
		{
			case GlobalInfo.WeaponType.M4:
				if(GlobalInfo.MainGameInfo.currentMission != 0)
				{
				bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString() + "/30";
				}
				else if(GlobalInfo.MainGameInfo.currentMission == 0)
				{
					bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString();
				}
				break;
			
			case GlobalInfo.WeaponType.White_Eage:
				break;
			
			case GlobalInfo.WeaponType.Ak47:
				bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString() + "/35";
				break;
			
			case GlobalInfo.WeaponType.Aoc:
				bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString() + "/30";
				break;
			
			default:				
				bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString() + "/500";
				break;
		}
		
		// Health is clamped to 0–100 then scaled to the slider's 0–1 range, so 75 gives 0.75 and
		// 130 gives 1.
		uiDisplayValue = GlobalInfo.MainGameInfo.health;
		uiDisplayValue = Mathf.Clamp(uiDisplayValue, 0, 100);
		healthBar.value = uiDisplayValue / 100;
		
		// Mission 13 hides the grenade count and mission 0 shows it without the "/3" maximum.
		grenadeAmmo_Label.text = GlobalInfo.MainGameInfo.currentGrenadeCount.ToString() + "/3";
		
		if (GlobalInfo.MainGameInfo.currentMission == 13)
		{
			grenadeAmmo_Label.text = string.Empty;	
		}
		else if(GlobalInfo.MainGameInfo.currentMission == 0)
		{
			grenadeAmmo_Label.text = GlobalInfo.MainGameInfo.currentGrenadeCount.ToString();
		}
		
		// The countdown runs only while unpaused; the label floors the value and never shows below
		// zero, so 57.8 displays "57" and -0.4 displays "0".
		GlobalInfo.MainGameInfo.gameTime -= Time.deltaTime;
		uiTimeValue = GlobalInfo.MainGameInfo.gameTime;
		uiTimeValue = Mathf.Clamp(uiTimeValue, 0, uiTimeValue);
		
		time_Label.text = Mathf.FloorToInt(uiTimeValue).ToString();
		
		
		
		checkLevelTime += Time.deltaTime;
		
		
		// Objectives are checked before failure, so a win detected on an earlier tick sets
		// levelFinished and makes the failure check return.
		if (checkLevelTime > 1f)
		{
			CheckLevelObjectives();
			CheckLevelFailure();
			
			checkLevelTime = 0.0f;
		}
		
		// Every 120 frames it forces a garbage collection and unloads unused assets.
		if (Time.frameCount % 120 == 0)
		{
			System.GC.Collect();
			Resources.UnloadUnusedAssets();	
		}
	}
	
	/// <summary>
	/// Toggles aiming. It is ignored while paused, during an animation action or while sitting.
	/// Turning aim on shows the crosshair except for Aoc; turning it off hides the crosshair, stops
	/// firing and hides the standard bullet trail and particle.
	/// </summary>
	public void OnAimPressed()
	{
		if (GlobalInfo.MainGameInfo.pauseFlag || 
			GlobalInfo.MainGameInfo.animActionFlag ||  
			GlobalInfo.MainGameInfo.sitFlag) 
		{ 
			return; 
		}
		
		GlobalInfo.MainGameInfo.aimFlag = !GlobalInfo.MainGameInfo.aimFlag;
		
		if (GlobalInfo.MainGameInfo.aimFlag)
		{
			if (GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
			{
				aimSprite.SetActive(true);
			}
		}
		else
		{
			aimSprite.SetActive(false);
			GlobalInfo.MainGameInfo.shotPeriod = false;
			bulletTrail.SetActive(false);
			bulletParticle.SetActive(false);
		}
	}
	
	/// <summary>
	/// Starts automatic fire when there is ammo and the character is not in an animation action,
	/// sitting or reloading. It forces aim on and, for missions 0 to 6, tells the character and
	/// shows the standard bullet effects; the shots themselves are fired by Update while shotPeriod
	/// stays true.
	/// </summary>
	void OnShotPressed()
	{
		if(GlobalInfo.MainGameInfo.currentBulletCount <= 0)
		{
			return;
		}
		
		if(GlobalInfo.MainGameInfo.animActionFlag ||
		   GlobalInfo.MainGameInfo.sitFlag ||
		   GlobalInfo.MainGameInfo.reloading)
		{
			return;
		}
		
		switch(GlobalInfo.MainGameInfo.currentWeaponType)
		{
			case GlobalInfo.WeaponType.M4:
					break;
			
			case GlobalInfo.WeaponType.White_Eage:
					break;
		}
		
		GlobalInfo.MainGameInfo.fireLaunchedFlag = true;
		GlobalInfo.MainGameInfo.shotPeriod = true;	
		
		if(!GlobalInfo.MainGameInfo.aimFlag)
		{
			OnAimPressed();
		}
				
		switch(GlobalInfo.MainGameInfo.currentMission){
			case 0:
				
				mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);	
				bulletTrail.SetActive(true);
				bulletParticle.SetActive(true);
				
 				break;
			
			case 1:
				mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);	
				bulletTrail.SetActive(true);
				bulletParticle.SetActive(true);
				
				break;
			
			case 2:
				mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);	
				bulletTrail.SetActive(true);
				bulletParticle.SetActive(true);
				
				break;
			
			case 3:
				mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);	
				bulletTrail.SetActive(true);
				bulletParticle.SetActive(true);
				
				break;
			
			case 4:
				mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);	
				bulletTrail.SetActive(true);
				bulletParticle.SetActive(true);
				
				break;
			
			case 5:
				mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);	
				bulletTrail.SetActive(true);
				bulletParticle.SetActive(true);
				
				break;
			
			case 6:
				mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);	
				bulletTrail.SetActive(true);
				bulletParticle.SetActive(true);
				
        		break;
			
			default:
        		break;
		}
	}
	
	/// <summary>
	/// Stops automatic fire unless an animation action is running, in which case shotPeriod stays
	/// set. For missions 0 to 6 it notifies the character and hides the Aoc effects or the standard
	/// ones depending on the weapon.
	/// </summary>
	void OnShotReleased()
	{
		if(GlobalInfo.MainGameInfo.animActionFlag)
		{
			return;
		}
		
		GlobalInfo.MainGameInfo.shotPeriod = false;
		
		switch(GlobalInfo.MainGameInfo.currentMission){
			case 0:
				mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
				
				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
				bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				
           		break;
			case 1:
              	mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
				bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				
            	break;
			case 2:				
              	mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
				bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				
            	break;
			case 3:
              	mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
				bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				
            	break;
			case 4:
				mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
				bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				
            	break;
			case 5:
              	mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
				bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				
            	break;
			case 6:
				mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
				bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
				
            	break;
			
			default:
            	break;
		}
	}

	/// <summary>
	/// Before the character sits, aim is turned off and fire released, since both are blocked or
	/// ignored while sitting.
	/// </summary>
	public void OnSitPressed()
	{
		if (GlobalInfo.MainGameInfo.pauseFlag || 
			GlobalInfo.MainGameInfo.animActionFlag || 
			GlobalInfo.MainGameInfo.reloading) 
		{ 
			return; 
		}
		
		if (GlobalInfo.MainGameInfo.aimFlag)
		{
			OnAimPressed();
		}
		OnShotReleased();
		mainCharacter.SendMessage("OnCharacterSitPressed", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Manual reload, refused while paused, animating, firing or already reloading. A full magazine
	/// (30 for M4 and Aoc, 35 for Ak47) returns without reloading; Aoc drops aim before that check.
	/// White_Eage sets the reload state without refilling, and any other weapon type returns.
	/// </summary>
	public void OnReloadButtonPressed()
	{
		if (GlobalInfo.MainGameInfo.pauseFlag ||
			GlobalInfo.MainGameInfo.animActionFlag ||
			GlobalInfo.MainGameInfo.shotPeriod || 
			GlobalInfo.MainGameInfo.reloading) 
		{
			return; 
		}
		
		switch (GlobalInfo.MainGameInfo.currentWeaponType)
		{
			case GlobalInfo.WeaponType.M4:
				if (GlobalInfo.MainGameInfo.currentBulletCount == 30)
				{
					return;
				}
				GlobalInfo.MainGameInfo.currentBulletCount = 30;
				mainAudioSource.PlayOneShot(human_reloading);
				break;
			
			case GlobalInfo.WeaponType.White_Eage:				
				break;
			
			case GlobalInfo.WeaponType.Ak47:
				if (GlobalInfo.MainGameInfo.currentBulletCount == 35)
				{
					return;
				}
				GlobalInfo.MainGameInfo.currentBulletCount = 35;
				mainAudioSource.PlayOneShot(human_reloading);
				break;
			
			case GlobalInfo.WeaponType.Aoc:				
				
				if (GlobalInfo.MainGameInfo.aimFlag)
				{
					OnAimPressed();
				}
				if (GlobalInfo.MainGameInfo.currentBulletCount == 30)
				{
					return;
				}
				GlobalInfo.MainGameInfo.currentBulletCount = 30;
				mainAudioSource.PlayOneShot(human_reloading);
				break;
				
			default:				
				return;
		}
		
		GlobalInfo.MainGameInfo.reloading = true;
		mainCharacter.SendMessage("OnCharacterReload", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Throws a grenade if one is left, forcing aim on first. A negative count is reset to 0 and
	/// nothing is thrown; with 2 grenades the count drops to 1 after the character is told to
	/// throw.
	/// </summary>
	public void OnGrenadeThrow()
	{
		if (GlobalInfo.MainGameInfo.pauseFlag ||
			GlobalInfo.MainGameInfo.animActionFlag ||
			GlobalInfo.MainGameInfo.shotPeriod || 
			GlobalInfo.MainGameInfo.sitFlag ||
			GlobalInfo.MainGameInfo.reloading)
		{
			return; 
		}
	
		if (GlobalInfo.MainGameInfo.currentGrenadeCount <= 0)
		{
			GlobalInfo.MainGameInfo.currentGrenadeCount = 0;
			return;
		}
		if (!GlobalInfo.MainGameInfo.aimFlag)
		{
			OnAimPressed();
		}
		
		mainCharacter.SendMessage("OnCharacterGrenadeThrow", SendMessageOptions.DontRequireReceiver);
		GlobalInfo.MainGameInfo.currentGrenadeCount--;
	}
	
	/// <summary>
	/// Melee checks a 5-unit sphere centered 2.5 units above and 1 unit in front of the character.
	/// Only the first collider tagged AIPlayer gets OnMeleeAttacked and the hit sound; the
	/// character animation message is sent whether or not anything was hit.
	/// </summary>
	public void OnMeleeAttacking()
	{
		if (GlobalInfo.MainGameInfo.pauseFlag ||
			GlobalInfo.MainGameInfo.animActionFlag ||
			GlobalInfo.MainGameInfo.shotPeriod || 
			GlobalInfo.MainGameInfo.sitFlag ||
			GlobalInfo.MainGameInfo.reloading ||
			GlobalInfo.MainGameInfo.meleeAttackingFlag)
		{
			return; 
		}
	

	
		if (!GlobalInfo.MainGameInfo.aimFlag)
		{
			OnAimPressed();
		}
		meleePos = mainCharacter.transform.position + mainCharacter.transform.up * 2.5f + mainCharacter.transform.forward *1;
		findColliders = Physics.OverlapSphere(meleePos, 5.0f);
		
		foreach(Collider collider in findColliders)
		{
			if (collider.CompareTag("AIPlayer"))
			{
				collider.SendMessage("OnMeleeAttacked", SendMessageOptions.DontRequireReceiver);
				mainAudioSource.PlayOneShot(human_meleeAttacking);
				break;
			}
		}
		
		mainCharacter.SendMessage("OnCharacterMeleeAttacking", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Runs once per second. If levelComplete was set and no failure is flagged, it ends the level
	/// once: pauses, hides controls, zeroes movement, stops fire and starts LevelCleared.
	/// Otherwise, for missions 0 to 6, an enemy group with no children left sets levelComplete, so
	/// the win screen follows on the next tick.
	/// </summary>
	private void CheckLevelObjectives()
	{
		if (GlobalInfo.MainGameInfo.levelComplete && !levelFinished && !GlobalInfo.MainGameInfo.levelFail)
		{
			levelFinished = true;
			missionSuccess = true;
			
			blackPanel.SetActive(true);
			mainUIPanel.SetActive(false);
			
			myTouchController.gameObject.SetActive(false);
			GlobalInfo.MainGameInfo.pauseFlag = true;
			
			GlobalInfo.MainGameInfo.chHor_Speed = 0;
			GlobalInfo.MainGameInfo.chVer_Speed = 0;
			
			OnShotReleased();
			
			miniMap.SetActive(false);
			
			StartCoroutine(LevelCleared());
			
			mainAudioSource.PlayOneShot(levelSuccess);
		}
		else if(GlobalInfo.MainGameInfo.levelComplete && levelFinished)
		{
			return;	
		}
		else
		{
			switch (GlobalInfo.MainGameInfo.currentMission)
			{
				case 0:
					if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
					{
						GlobalInfo.MainGameInfo.levelComplete = true;
					}
					break;
				
				case 1:
					if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
					{
						GlobalInfo.MainGameInfo.levelComplete = true;
					}
					break;
				
				case 2:
					if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
					{
						GlobalInfo.MainGameInfo.levelComplete = true;
					}
					break;
				
				case 3:
					if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
					{
						GlobalInfo.MainGameInfo.levelComplete = true;
					}
					break;
				
				case 4:
					if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
					{
						GlobalInfo.MainGameInfo.levelComplete = true;
					}
					break;
				
				case 5:
					if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
					{
						GlobalInfo.MainGameInfo.levelComplete = true;
					}
					break;
				
				case 6:
					if (levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
					{
						GlobalInfo.MainGameInfo.levelComplete = true;
					}
					break;
				
				default:
					break;
			}
		}
	}
	
	public void OnObjectiveLabelActionFinished()
	{
		objectiveCompleteLabel.SetActive(false);
	}
	
	public void OnSwitchWeapon()
	{
		if (GlobalInfo.MainGameInfo.pauseFlag ||
			GlobalInfo.MainGameInfo.animActionFlag ||
			GlobalInfo.MainGameInfo.shotPeriod || 
			GlobalInfo.MainGameInfo.reloading ||
			GlobalInfo.MainGameInfo.switchWeapon)
		{
			return;
		}
	
		GlobalInfo.MainGameInfo.switchWeapon =true;
		
		// Only M4 and Ak47 swap; each swap gives a full magazine of the new weapon, while other
		// types keep their weapon and count but still set switchWeapon and notify the character.
		if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
			{
				GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.Ak47;
				GlobalInfo.MainGameInfo.currentBulletCount = 35;
			}
			else if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Ak47)
			{
				GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
				GlobalInfo.MainGameInfo.currentBulletCount = 30;
			}
		
		
		mainCharacter.SendMessage("ChangeWeapon", SendMessageOptions.DontRequireReceiver);		
		mainCharacter.SendMessage("OnCharacterSwitchWeapon", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Shows an ad, waits 3 s, mutes, then advances currentMission. Past mission 6 it shows the
	/// final briefing for 10 s, sets the mission to 5 and shows the coming-soon panel; otherwise it
	/// fades in the clear panel. Either way the game stays paused.
	/// </summary>
	IEnumerator LevelCleared()
	{
		ConsoliAds.Instance.ShowAd(3);
		yield return new WaitForSeconds(3f);
		mainAudioSource.volume = 0f;
		GlobalInfo.MainGameInfo.currentMission++;
		if (GlobalInfo.MainGameInfo.currentMission > 6)
		{
			blackPanel.SetActive(false);
			
			finalActionCamera.SetActive(true);
			finalMissionBriefingObject.SetActive(true);
			yield return new WaitForSeconds(10f);
			GlobalInfo.MainGameInfo.currentMission = 5;

			comingSoonPanel.SetActive(true);
			comingSoonPanel.GetComponent<TweenAlpha>().PlayForward();
			
			backgroundPanel.SetActive(true);
			backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
			blackPanel.SetActive(false);
		}
		else
		{
			clearPanel.SetActive(true);
			clearPanel.GetComponent<TweenAlpha>().PlayForward();
			
			backgroundPanel.SetActive(true);
			backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
			blackPanel.SetActive(false);
		}
		GlobalInfo.MainGameInfo.pauseFlag = true;
	}
	
	/// <summary>
	/// Skipped once a win has been processed. Time is treated as up at 1 s or less; either failure
	/// hides the HUD, disables the character's Animator and starts a coroutine that sets pauseFlag
	/// at once, so Update stops calling this method.
	/// </summary>
	private void CheckLevelFailure()
	{
		if (GlobalInfo.MainGameInfo.levelComplete && levelFinished)
		{
			return;	
		}
		
		if (GlobalInfo.MainGameInfo.gameTime <= 1.0f )
		{
			mainAudioSource.volume = 0f;
			miniMap.SetActive(false);
			OnShotReleased();
			if (mainCharacter.GetComponent<Animator>() != null)
			{	
				mainCharacter.GetComponent<Animator>().enabled = false;
			}
			GlobalInfo.MainGameInfo.levelFail = true;
			myTouchController.gameObject.SetActive(false);
			mainUIPanel.SetActive(false);
			
			level_Fails_no_Time.gameObject.SetActive(true);
			
			mainAudioSource.PlayOneShot(levelFailure);
			StartCoroutine(TimesUp());
			ConsoliAds.Instance.ShowAd(3);
		}
		
		if (GlobalInfo.MainGameInfo.health <= 0.0f)
		{
			mainAudioSource.volume = 0f;
			miniMap.SetActive(false);
			OnShotReleased();
			if (mainCharacter.GetComponent<Animator>() != null)
			{	
				mainCharacter.GetComponent<Animator>().enabled = false;
			}
			GlobalInfo.MainGameInfo.levelFail = true;
			myTouchController.gameObject.SetActive(false);
			mainUIPanel.SetActive(false);
			
			level_Fails_no_Health.gameObject.SetActive(true);
			
			mainAudioSource.PlayOneShot(levelFailure);
			StartCoroutine(Death());
			ConsoliAds.Instance.ShowAd(3);
		}
	}
	
	IEnumerator TimesUp()
	{
		GlobalInfo.MainGameInfo.pauseFlag = true;
		yield return new WaitForSeconds(3f);
		
		backgroundPanel.SetActive(true);
		backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
		
		failPanel.SetActive(true);
		failPanel.GetComponent<TweenAlpha>().PlayForward();
	}

	
	/// <summary>
	/// Hides the character only when it has an Animator, which CheckLevelFailure disabled, then
	/// after 3 s fades in the fail panel.
	/// </summary>
	IEnumerator Death()
	{
		if (mainCharacter.GetComponent<Animator>() != null)
		{	
			mainCharacter.gameObject.SetActive(false);
		}
		GlobalInfo.MainGameInfo.pauseFlag = true;
		yield return new WaitForSeconds(3f);
		backgroundPanel.SetActive(true);
		backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
		
		failPanel.SetActive(true);
		failPanel.GetComponent<TweenAlpha>().PlayForward();
	}
	
	void OnGUI(){
		
		if (GlobalInfo.MainGameInfo.pauseFlag)
		{
			return;	
		}
	}
	
	/// <summary>
	/// Mutes the main source, hides minimap, HUD and controls, and fades in the pause panel over
	/// the background before showing an ad.
	/// </summary>
	public void OnPauseButtonClicked()
	{	
		mainAudioSource.volume = 0f;
		miniMap.SetActive(false);
		GlobalInfo.MainGameInfo.pauseFlag = true;
		mainUIPanel.SetActive(false);
		myTouchController.gameObject.SetActive(false);
		
		backgroundPanel.SetActive(true);
		backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
		
		pausePanel.SetActive(true);
		pausePanel.GetComponent<TweenAlpha>().PlayForward();
		ConsoliAds.Instance.ShowAd(2);
	}
	
	/// <summary>
	/// Starts the reverse fades right away and leaves unpausing to OnResumeAction.
	/// </summary>
	public void OnResumeButtonClicked()
	{	
		buttonSoundObject.GetComponent<AudioSource>().Play();
		mainAudioSource.volume = 1f;
		miniMap.SetActive(true);
		pausePanel.GetComponent<TweenAlpha>().PlayReverse();
		backgroundPanel.GetComponent<TweenAlpha>().PlayReverse();
		StartCoroutine(OnResumeAction());
	}
	
	/// <summary>
	/// The 0.5 s delay lets the reverse fades play before the panels are deactivated and control
	/// returns.
	/// </summary>
	IEnumerator OnResumeAction()
	{
		yield return new WaitForSeconds(0.5f);
		GlobalInfo.MainGameInfo.pauseFlag = false;
		myTouchController.gameObject.SetActive(true);
		mainUIPanel.SetActive(true);
		pausePanel.SetActive(false);
		backgroundPanel.SetActive(false);
	}
	
	/// <summary>
	/// Keeps the minimap object active but hides all its children, records progress and loads scene
	/// 1 after 1 s. PlayerPrefs returns 0 for a missing key, and after a win currentMission is
	/// already the next mission's index.
	/// </summary>
	public void OnMainMenuButtonPressed()
	{
		buttonSoundObject.GetComponent<AudioSource>().Play();
		miniMap.SetActive(true);
		foreach(Transform child in miniMap.transform)
		{
			child.gameObject.SetActive(false);	
		}
		mainUIPanel.SetActive(false);
		myTouchController.gameObject.SetActive(false);
		
		int maxLevel = PlayerPrefs.GetInt ("MaxLevels");
		if (GlobalInfo.MainGameInfo.currentMission > maxLevel)
		{
			PlayerPrefs.SetInt("MaxLevels", GlobalInfo.MainGameInfo.currentMission);
		}
		
		StartCoroutine(SceneMenu());
		ConsoliAds.Instance.ShowAd(0);
	}
	
	IEnumerator SceneMenu()
	{
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(1);
		
	}
	
	/// <summary>
	/// Records progress the same way, then reloads scene 3. After a win it first decrements
	/// currentMission to undo LevelCleared's increment, so the same mission is played again.
	/// </summary>
	public void OnReplayButtonPressed()
	{
		buttonSoundObject.GetComponent<AudioSource>().Play();
		miniMap.SetActive(true);
		foreach(Transform child in miniMap.transform)
		{
			child.gameObject.SetActive(false);	
		}
		mainUIPanel.SetActive(false);
		myTouchController.gameObject.SetActive(false);

		int maxLevel = PlayerPrefs.GetInt ("MaxLevels");
		if (GlobalInfo.MainGameInfo.currentMission > maxLevel)
		{
			PlayerPrefs.SetInt("MaxLevels", GlobalInfo.MainGameInfo.currentMission);
		}
		if (missionSuccess)
		{
			if (!finalMission)
			{
				GlobalInfo.MainGameInfo.currentMission--;
				StartCoroutine(SceneRestart());
			}
			else
			{
				StartCoroutine(SceneRestart());
			}
		}
		else
		{
			StartCoroutine(SceneRestart());
		}
	}
	
	IEnumerator SceneRestart()
	{
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(3);
	}
	
	/// <summary>
	/// Reloads scene 3 with the currentMission already advanced by LevelCleared, so Awake and Start
	/// set up the next mission.
	/// </summary>
	public void OnNextLevelPressed()
	{
		buttonSoundObject.GetComponent<AudioSource>().Play();
		miniMap.SetActive(true);
		foreach(Transform child in miniMap.transform)
		{
			child.gameObject.SetActive(false);	
		}
		int maxLevel = PlayerPrefs.GetInt ("MaxLevels");
		if (GlobalInfo.MainGameInfo.currentMission > maxLevel)
		{
			PlayerPrefs.SetInt("MaxLevels", GlobalInfo.MainGameInfo.currentMission);
		}
		
		mainUIPanel.SetActive(false);
		myTouchController.gameObject.SetActive(false);
		
		StartCoroutine(SceneRestart());
	}
	
	public void OnFinishText()
	{
		typewriterEffect.SetActive(false);	
	}
	
	/// <summary>
	/// Ends the briefing at once with the same handover MissionBriefing does after its wait, and
	/// sets skipFlag so that coroutine exits instead of repeating it.
	/// </summary>
	public void OnSkip()
	{
		typewriterEffect.SetActive(false);	
		
		skipFlag = true;
		
		miniMap.SetActive(true);
		
		missionBriefingsUI[GlobalInfo.MainGameInfo.currentMission].SetActive(false);
		missionBriefingsCam[GlobalInfo.MainGameInfo.currentMission].SetActive(false);
		
		switch(GlobalInfo.MainGameInfo.currentMission)
		{
			case 0: 
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
           		break;
			case 1:
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
                break;
			case 2:
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
                break;
			case 3:
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);				
                break;
			case 4:
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);				
                break;
			case 5:
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);				
                break;
			case 6:
				mainCharacter.GetComponent<AdventureController>().enabled = true;
				cameraHandler.GetComponent<AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);		
                break;
		}
		
		actionCamera.SetActive(false);
		mainUIPanel.SetActive(true);
		myTouchController.gameObject.SetActive(true);
		GlobalInfo.MainGameInfo.pauseFlag = false;
		briefingFinishFlag = true;
		
		StopCoroutine(MissionBriefing());
		
		missionNumber.gameObject.SetActive(true);
		missionNumber.text = "Mission " + (GlobalInfo.MainGameInfo.currentMission+1);
	}
	
	public void OnMissionBriefTextFinished()
	{
		typewriterEffect.SetActive(false);	
	}
}
