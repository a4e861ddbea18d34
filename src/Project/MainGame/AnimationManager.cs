/*
 * Drives the player's Animator from shared GlobalInfo.MainGameInfo state and from OnCharacter
 * messages sent by other scripts. Each unpaused Update copies movement speeds and aim angle into
 * animator parameters, and pausing zeroes them. Each action sets an animator bool, then a
 * coroutine clears it after a fixed wait and resets shared flags such as reloading, switchWeapon
 * and meleeAttackingFlag. AnimationDelay keeps animActionFlag set for the action's duration and
 * then resizes the CharacterController for the current crouch state.
 */
using UnityEngine;
using System.Collections;

public class AnimationManager : MonoBehaviour {
	
	Animator animator;
	bool isHit = false;
	CharacterController characterController;
	
	void Awake () {
		animator = GetComponent <Animator> ();
		characterController = GetComponent <CharacterController> ();
	}
	
	IEnumerator Start () {
		yield return new WaitForEndOfFrame ();
	}
	
	void Update () {
		if (GlobalInfo.MainGameInfo.pauseFlag) {
			animator.SetFloat ("InputMagnitude", 0);
			animator.SetFloat ("Vertical", 0);
			animator.SetFloat ("Horizontal", 0f);
			return;
		}
		
		SetAnimSpeed ();
	}
	
	/// <summary>
	/// Toggles the shared crouch flag, zeroes the movement parameters, and starts AnimationDelay by
	/// name with 1 s so the collider is resized after the transition.
	/// </summary>
	void OnCharacterSitPressed () {
		GlobalInfo.MainGameInfo.sitFlag = !GlobalInfo.MainGameInfo.sitFlag;
		if(GlobalInfo.MainGameInfo.sitFlag == true) {
			animator.SetBool ("IsCrouch", true);
		} else {
			animator.SetBool ("IsCrouch", false);
		}
		animator.SetFloat ("InputMagnitude", 0);
		animator.SetFloat ("Vertical", 0);
		animator.SetFloat ("Horizontal", 0);
		StartCoroutine ("AnimationDelay", 1f);
	}
	
	/// <summary>
	/// meleeAttackingFlag stays true for 1 s, the same window in which IsMelee is held.
	/// </summary>
	void OnCharacterMeleeAttacking () {
		GlobalInfo.MainGameInfo.meleeAttackingFlag = true;
		animator.SetBool ("IsMelee", true);
		StartCoroutine (OnMeleeAttackingCoroutine ());
		StartCoroutine (AnimationDelay (1.0f));
	}
	
	IEnumerator OnMeleeAttackingCoroutine () {
		yield return new WaitForSeconds (1f);
		animator.SetBool ("IsMelee", false);
		GlobalInfo.MainGameInfo.meleeAttackingFlag = false;
	}
	
	void OnCharacterShotPressed () {
		animator.SetBool ("IsShoot", true);
	}
	
	void OnCharacterShotReleased () {
		animator.SetBool ("IsShoot", false);
	}
	
	/// <summary>
	/// isHit ignores further hits for 4 s in total, though IsHit itself is cleared after 1 s.
	/// </summary>
	void OnCharacterHit () {
		if (!isHit) {
			isHit = true;
			animator.SetBool ("IsHit", true);
			StartCoroutine ("Attacked");
		}
	}
	
	IEnumerator Attacked () {
		yield return new WaitForSeconds (1);
		animator.SetBool ("IsHit", false);
		yield return new WaitForSeconds (3);
		isHit = false;
	}
	
	void OnCharacterReload () {
		StartCoroutine (OnCharacterReloadCoroutine ());
	}
	
	void OnCharacterSwitchWeapon () {
		StartCoroutine (OnCharacterSwitchCoroutine ());
		StartCoroutine (AnimationDelay (0.5f));
	}
	
	/// <summary>
	/// The crouch flag picks the standing or the crouch reload clip. reloading clears after 1 s,
	/// and AnimationDelay then keeps animActionFlag set for another 1 s.
	/// </summary>
	IEnumerator OnCharacterReloadCoroutine () {
		if (!GlobalInfo.MainGameInfo.sitFlag) {
			animator.SetBool ("IsReload", true);
			yield return new WaitForSeconds (1.0f);
			animator.SetBool ("IsReload", false);
			GlobalInfo.MainGameInfo.reloading = false;
		} else {
			animator.SetBool ("IsCrouchReload", true);
			yield return new WaitForSeconds (1.0f);
			animator.SetBool ("IsCrouchReload", false);
			GlobalInfo.MainGameInfo.reloading = false;
		}
		StartCoroutine(AnimationDelay (1f));
	}
	
	IEnumerator OnCharacterSwitchCoroutine () {
		animator.SetBool ("SwitchWeapon", true);
		yield return new WaitForSeconds (0.5f);
		animator.SetBool ("SwitchWeapon", false);
		GlobalInfo.MainGameInfo.switchWeapon = false;
	}
	
	void SetAnimSpeed () {
		// Any nonzero speed on either axis plays full-magnitude movement. The aim angle is applied
		// only for M4, Ak47 and Aoc, all reading m4_vertAngle, and is forced to 0 while crouched.
		if (GlobalInfo.MainGameInfo.chHor_Speed != 0 || GlobalInfo.MainGameInfo.chVer_Speed != 0) {
			animator.SetFloat ("InputMagnitude", 1);
		} else {
			animator.SetFloat ("InputMagnitude", 0);
		}
		animator.SetFloat ("Vertical", GlobalInfo.MainGameInfo.chVer_Speed);
		animator.SetFloat ("Horizontal", GlobalInfo.MainGameInfo.chHor_Speed);
		if (!GlobalInfo.MainGameInfo.sitFlag) {
			switch (GlobalInfo.MainGameInfo.currentWeaponType) {
			case GlobalInfo.WeaponType.M4:
				animator.SetFloat ("VerAimAngle", GlobalInfo.MainGameInfo.m4_vertAngle);
				break;
			case GlobalInfo.WeaponType.Grenade:
				
				break;
			case GlobalInfo.WeaponType.Ak47:
				animator.SetFloat ("VerAimAngle", GlobalInfo.MainGameInfo.m4_vertAngle);
				break;
			case GlobalInfo.WeaponType.RPG:
				
				break;
			case GlobalInfo.WeaponType.White_Eage:
				
				break;
			case GlobalInfo.WeaponType.Aoc:
				animator.SetFloat ("VerAimAngle", GlobalInfo.MainGameInfo.m4_vertAngle);
				break;
				
			}
		} else {
			animator.SetFloat ("VerAimAngle", 0);
		}
	}
	
	/// <summary>
	/// When calls overlap, each one clears animActionFlag as its own wait ends.
	/// </summary>
	IEnumerator AnimationDelay (float _tDelay) {
		GlobalInfo.MainGameInfo.animActionFlag = true;
		yield return new WaitForSeconds (_tDelay);
		ColliderSet ();
		GlobalInfo.MainGameInfo.animActionFlag = false;
	}

	void OnCharacterGrenadeThrow () {
		StartCoroutine (ThrowGrenade ());
		StartCoroutine (AnimationDelay (1f));
	}

	IEnumerator ThrowGrenade () {
		animator.SetBool ("IsGrenade", true);
		yield return new WaitForSeconds (1.0f);
		animator.SetBool ("IsGrenade", false);
	}
	
	/// <summary>
	/// The crouched capsule is 2.5 high, centred at 1.2. The standing capsule is 3.9 high, centred
	/// at 1.9, and the body is raised 0.1 units along its up axis.
	/// </summary>
	void ColliderSet () {
		if (GlobalInfo.MainGameInfo.sitFlag) {
			characterController.height = 2.5f;
			characterController.center = new Vector3 (0, 1.2f, 0);
		} else {
			characterController.height = 3.9f;
			characterController.center = new Vector3 (0, 1.9f, 0);
			transform.position = transform.position + transform.up * 0.1f;
		}
	}
	
}
