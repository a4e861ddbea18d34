/*
 * An enemy soldier that stays idle until the player comes within lookingArea or the shared
 * fireLaunchedFlag is raised. It then faces the player and repeats a fire-then-hide cycle timed by
 * shotDelay against hiddenTime. Spotting the player raises that shared flag, so other AIs become
 * aware on their next Update. Every damage message ends in OnDamage(Vector3), which takes weapon
 * damage from GlobalInfo.MainGameInfo and starts the death coroutine once health falls below zero.
 * The Normal level also chases the player with a NavMeshAgent.
 */
using UnityEngine;
using System.Collections;

public class AIBehaviour : MonoBehaviour {
	
	Animator animator;
	CapsuleCollider characterCollider;
	
	public bool findEnemy = false;

	public float health = 100;
	public float attackValue = 0.5f;
	public float shotPeriod = 0.5f;

	Vector3 tpCalcVector = Vector3.zero;
	Vector3 currentTarget;
	int currentIndex = 0;
	float shotDelay = 0;
	float rifleDelay = 0;
	bool grenadeAttackedFlag = false;
	bool bloodAction = false;
	bool isReloaded = false;
	bool headShotFlag = false;
	bool deathFlag = false;

	Vector3 hittedLocalPos = Vector3.zero;
	NavMeshAgent navAgent;

	public GlobalInfo.AILevel aiLevel = GlobalInfo.AILevel.Easy;
	public Vector3 hiddenPos;
	public float lookingArea;
	public float hiddenTime;

	public Transform mainPlayer;
	public Transform machineGun;
	public Transform machineGunPos;
	public GameObject muzzleFlash;
	public GameObject bulletLine;
	public GameObject bloodParticle;
	public GameObject machineGunnerAK;
	public Transform[] waypoints;
	public AudioClip shotClip;
	public float intellVal = 0.3f;


	float dist;
	AudioSource audioSource;
	RaycastHit hitInfo;
	int layerMask;
	int randAnimNumber;
	Vector3 randPos;


	void Awake () {
		// Mask covering every layer except layer 3.
		layerMask = 1 << 3;
		layerMask = ~layerMask;

	}
	
	IEnumerator Start () {
		animator = GetComponent <Animator> ();
		characterCollider = GetComponent <CapsuleCollider> ();

		// Starting below zero gives an extra 0.2 s of firing before the first hide phase.
		shotDelay = -0.2f;
		// The AudioSource is fetched only after the first frame ends. The NavMeshAgent is fetched
		// only for the Normal level, so navAgent stays null on the other levels.
		yield return new WaitForEndOfFrame ();
		audioSource = GetComponent <AudioSource> ();
		audioSource.volume = 0.3f;

		if(aiLevel == GlobalInfo.AILevel.Normal) {
			navAgent = GetComponent <NavMeshAgent> ();
		}
	}
	
	void Update () {
		// While paused or dead, movement speed is zeroed and all AI logic is skipped.
		if (GlobalInfo.MainGameInfo.pauseFlag || deathFlag) {
			animator.SetFloat ("Speed", 0);
			return;
		}

		if (GlobalInfo.MainGameInfo.fireLaunchedFlag && !findEnemy) {
			findEnemy = true;
			animator.SetBool ("IsAware", true);
		}

		if (findEnemy == false) {
			dist = Vector3.Distance (mainPlayer.position, transform.position);
			if (dist < lookingArea) {
				// Raising the shared flag here alerts every other AI on its own next Update.
				GlobalInfo.MainGameInfo.fireLaunchedFlag = true;
				findEnemy = true;
				animator.SetBool ("IsAware", true);
			}
		} else {
			// The target keeps this AI's own height, so the turn is yaw only; a Slerp factor of 1
			// snaps straight to it.
			tpCalcVector = new Vector3 (mainPlayer.position.x, transform.position.y, mainPlayer.position.z);
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (tpCalcVector - transform.position), 1.0f);
			switch(aiLevel) {
			case GlobalInfo.AILevel.Easy :
				// Example with hiddenTime 4: fire while shotDelay < 4, crouch and hide from 4,
				// start the crouch reload once at 5, stand at 6.5, and restart firing at 7 when
				// shotDelay resets.
				shotDelay += Time.deltaTime;
				if(shotDelay >= hiddenTime) {
					muzzleFlash.SetActive (false);
					animator.SetBool ("Crouch", true);
					// isReloaded stops the reload from restarting every frame between +1 s and +3
					// s.
					if(shotDelay >= hiddenTime + 1f && !isReloaded) { //: reload
						isReloaded = true;
						animator.SetBool ("IsCrouchReload", true);
						StartCoroutine (ClearReloadFlag ());
					}
					if(shotDelay >= hiddenTime + 2.5f) {
						animator.SetBool ("Crouch", false);
					}
					if(shotDelay >= hiddenTime + 3) {
						isReloaded = false;
						shotDelay = 0;
					}
				} else {
					// calcVec is the player's position moved to gun height. calcAngle is the
					// unsigned elevation from that level line to a point 1.5 units up the player.
					Vector3 calcVec = new Vector3 (mainPlayer.position.x, machineGun.position.y, mainPlayer.position.z);
					float calcAngle =
					Vector3.Angle ((calcVec - machineGun.position).normalized, (mainPlayer.position + mainPlayer.up * 1.5f - machineGun.position).normalized);
					float calcAngle1 = Vector3.Angle (Vector3.up, (calcVec - machineGun.position).normalized);
					float calcAngle2 = Vector3.Angle (Vector3.up, (mainPlayer.position - machineGun.position).normalized);
					// calcAngle1 is 90° for any level direction, so the angle turns negative when
					// the player's feet are below gun height.
					if (calcAngle1 < calcAngle2) {
						calcAngle = -calcAngle;
					}
					// Within 3 units horizontally, the aim parameter is held level.
					if (Vector3.Distance (calcVec, machineGunPos.position) > 3) {
						animator.SetFloat ("VerAimAngle", calcAngle);
					} else {
						animator.SetFloat ("VerAimAngle", 0);
					}

					rifleDelay += Time.deltaTime;
					if (rifleDelay > shotPeriod) {
						if(!muzzleFlash.activeSelf) {
							muzzleFlash.SetActive (true);
						}
						GameObject _bullet = (GameObject)Instantiate (bulletLine, machineGunPos.position, machineGunPos.rotation);
						// The spread of up to ±intellVal per axis only bends the visual tracer;
						// damage is decided by the separate raycast below.
						randPos = new Vector3 (Random.Range (-intellVal, intellVal), 
					                       Random.Range (-intellVal, intellVal), 
					                       Random.Range (-intellVal, intellVal));
						_bullet.transform.LookAt (mainPlayer.position + randPos);
						_bullet.rigidbody.AddForce (_bullet.transform.forward * 3000);
						// The ray aims 2 units up the player and deals damage only if the first
						// collider it hits is tagged MainPlayer, so anything in between blocks it.
						// The default attackValue of 0.5 gives 0.1 per hit.
						if (Physics.Raycast (machineGunPos.position, (mainPlayer.position + mainPlayer.up * 2f - machineGunPos.position).normalized, out hitInfo, Mathf.Infinity)) {
							if (hitInfo.collider.CompareTag ("MainPlayer")) {
								
									mainPlayer.SendMessage ("OnDamage", attackValue * 0.2f, SendMessageOptions.DontRequireReceiver);
								
							} 
						}
						audioSource.PlayOneShot (shotClip);
						rifleDelay = 0;
					}
				}
				break;
				
			case GlobalInfo.AILevel.Normal :
				// Repeats the Easy cycle, but beyond 30 units the AI runs toward the player via
				// the NavMeshAgent; within 30 it stops and fights in place.
				if(Vector3.Distance (mainPlayer.position, transform.position) > 30) {
					animator.SetFloat ("Speed", 40.0f);
					navAgent.SetDestination (mainPlayer.position);
				} else {
					animator.SetFloat ("Speed", 0f);
					if(navAgent != null) {
						navAgent.Stop ();
					}
				}

				shotDelay += Time.deltaTime;
				if(shotDelay >= hiddenTime) {
					muzzleFlash.SetActive (false);
					animator.SetBool ("Crouch", true);
					if(shotDelay >= hiddenTime + 1f && !isReloaded) { //: reload
						isReloaded = true;
						animator.SetBool ("IsCrouchReload", true);
						StartCoroutine (ClearReloadFlag ());
					}
					if(shotDelay >= hiddenTime + 2.5f) {
						animator.SetBool ("Crouch", false);
					}
					if(shotDelay >= hiddenTime + 3) {
						isReloaded = false;
						shotDelay = 0;
					}
				} else {
					Vector3 calcVec = new Vector3 (mainPlayer.position.x, machineGun.position.y, mainPlayer.position.z);
					float calcAngle =
						Vector3.Angle ((calcVec - machineGun.position).normalized, (mainPlayer.position + mainPlayer.up * 1.5f - machineGun.position).normalized);
					
					float calcAngle1 = Vector3.Angle (Vector3.up, (calcVec - machineGun.position).normalized);
					float calcAngle2 = Vector3.Angle (Vector3.up, (mainPlayer.position - machineGun.position).normalized);
					
					if (calcAngle1 < calcAngle2) {
						calcAngle = -calcAngle;
					}
					
					if (Vector3.Distance (calcVec, machineGunPos.position) > 3) {
						animator.SetFloat ("VerAimAngle", calcAngle);
					} else {
						animator.SetFloat ("VerAimAngle", 0);
					}
					
					rifleDelay += Time.deltaTime;
					if (rifleDelay > shotPeriod) {
						if(!muzzleFlash.activeSelf) {
							muzzleFlash.SetActive (true);
						}
						GameObject _bullet = (GameObject)Instantiate (bulletLine, machineGunPos.position, machineGunPos.rotation);
						randPos = new Vector3 (Random.Range (-intellVal, intellVal), 
						                       Random.Range (-intellVal, intellVal), 
						                       Random.Range (-intellVal, intellVal));
						_bullet.transform.LookAt (mainPlayer.position + randPos);
						_bullet.rigidbody.AddForce (_bullet.transform.forward * 3000);
						
						if (Physics.Raycast (machineGunPos.position, (mainPlayer.position + mainPlayer.up * 2f - machineGunPos.position).normalized, out hitInfo, Mathf.Infinity)) {
							if (hitInfo.collider.CompareTag ("MainPlayer")) {
								
									mainPlayer.SendMessage ("OnDamage", attackValue * 0.2f, SendMessageOptions.DontRequireReceiver);
								
							} 
						}
						audioSource.PlayOneShot (shotClip);
						rifleDelay = 0;
					}
				}
				break;
				
			case GlobalInfo.AILevel.Hard :
				
				break;
			}
		}
	}
	


	



	IEnumerator ClearReloadFlag() {
		yield return new WaitForSeconds (0.5f);
		animator.SetBool ("IsCrouchReload", false);
	}



	/// <summary>
	/// Grenade, melee and mission-7 contact hits use this object's own position. The local height
	/// is therefore 0, so the weapon part counts as a body hit, and grenade damage is then added on
	/// top.
	/// </summary>
	public void OnGrenadeAttacked() {
		grenadeAttackedFlag = true;
		OnDamage (transform.position);
	}

	public void OnMeleeAttacked() {
		grenadeAttackedFlag = true;
		OnDamage (transform.position);
	}

	void OnCollisionEnter (Collision col) {
		if (col.contacts [0].otherCollider.CompareTag ("MainPlayer") && GlobalInfo.MainGameInfo.currentMission == 7) {
			grenadeAttackedFlag = true;
			OnDamage (transform.position);
		}
	}

	public void OnDamage (float val) {
		grenadeAttackedFlag = true;
		OnDamage (transform.position);
	}

	public void OnDamage (Vector3 pt) {
		// Only health already below zero is ignored; a value of exactly 0 still takes damage.
		if (health < 0) {
			return;
		}

		// A local y above 2.5 counts as a head shot for every weapon except White_Eage. With
		// ak_Health_Damage 20, an Ak47 body hit costs 20 and a head hit 60. So 100 health takes
		// six body hits, since five leave exactly 0, which is not below zero.
		hittedLocalPos = transform.InverseTransformPoint (pt);
		// Only one blood effect and hit animation run at a time; hits during the 0.5 s still take
		// damage.
		if (!bloodAction) {
			bloodAction = true;
			bloodParticle.SetActive (true);
			bloodParticle.transform.position = pt;
			StartCoroutine (CreateBlood ());
		}

		switch (GlobalInfo.MainGameInfo.currentWeaponType) {
		case GlobalInfo.WeaponType.M4:
			if(hittedLocalPos.y > 2.5f) {
				health -= GlobalInfo.MainGameInfo.m4_Health_Damage * 3;
				headShotFlag = true;
			} else {
				health -= GlobalInfo.MainGameInfo.m4_Health_Damage;
				headShotFlag = false;
			}
			break;
		case GlobalInfo.WeaponType.White_Eage:
			health -= GlobalInfo.MainGameInfo.white_Health_Damage;
			break;
		case GlobalInfo.WeaponType.Ak47:
			if(hittedLocalPos.y > 2.5f) {
				health -= GlobalInfo.MainGameInfo.ak_Health_Damage * 3;
				headShotFlag = true;
			} else {
				health -= GlobalInfo.MainGameInfo.ak_Health_Damage;
				headShotFlag = false;
			}
			break;
		case GlobalInfo.WeaponType.Aoc:
			if(hittedLocalPos.y > 2.5f) {
				health -= GlobalInfo.MainGameInfo.ak_Health_Damage * 2.5f;
				headShotFlag = true;
			} else {
				health -= GlobalInfo.MainGameInfo.ak_Health_Damage * 1.2f;
				headShotFlag = false;
			}
			break;
		case GlobalInfo.WeaponType.Gattling:
			if(hittedLocalPos.y > 2.5f) {
				health -= GlobalInfo.MainGameInfo.ak_Health_Damage * 3;
				headShotFlag = true;
			} else {
				health -= GlobalInfo.MainGameInfo.ak_Health_Damage;
				headShotFlag = false;
			}
			break;
		}

		// Extra grenade damage, added after the weapon damage and then cleared.
		if (grenadeAttackedFlag == true) {
			health -= GlobalInfo.MainGameInfo.grenade_Health_Damage;
			grenadeAttackedFlag = false;
		}

		// deathFlag freezes Update at once; both branches hide the muzzle flash and start OnDeath.
		if (health < 0) {
			deathFlag = true;
			if(headShotFlag == true && grenadeAttackedFlag == false) {
				muzzleFlash.SetActive (false);
				StartCoroutine (OnDeath ());
			} else {
				StartCoroutine (OnDeath ());
				muzzleFlash.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Picks one of two hit animations (the integer Range excludes 2) and holds it 0.5 s. It then
	/// hides the blood effect and re-arms bloodAction.
	/// </summary>
	IEnumerator CreateBlood () {
		randAnimNumber = UnityEngine.Random.Range (0, 2);
		if (randAnimNumber == 0) {
			animator.SetBool ("IsHit", true);
		} else {
			animator.SetBool ("IsHit1", true);
		}
		yield return new WaitForSeconds (0.5f);
		if (randAnimNumber == 0) {
			animator.SetBool ("IsHit", false);
		} else {
			animator.SetBool ("IsHit1", false);
		}
		bloodParticle.SetActive (false);
		bloodAction = false;
	}

	/// <summary>
	/// A crouched soldier is stood up and given 1 s first. The object is destroyed about 4.1 s
	/// after death, or 5 s if it was crouched.
	/// </summary>
	IEnumerator OnDeath () {
		if(animator.GetBool ("Crouch") == true) {
			animator.SetBool ("Crouch", false);
			yield return new WaitForSeconds (1f);
		} else {
			yield return new WaitForSeconds (0.1f);
		}
		if (UnityEngine.Random.Range (0, 2) == 0) {
			animator.SetBool ("IsDead", true);
		} else {
			animator.SetBool ("IsDead", true);
		}
		yield return new WaitForSeconds (1);
		Destroy (gameObject, 3f);
	}


}
