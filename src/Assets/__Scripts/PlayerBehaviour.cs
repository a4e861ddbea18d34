/*
 * Handles the player's per-frame weapon effects and how the player reacts to hits. LateUpdate is
 * skipped while sitting, while paused, or once the level has failed or been completed. Otherwise
 * it spawns ejected cartridges during a shot period and stores the signed vertical aim angle in
 * the shared game info. OnDamage lowers the shared health and, at most once per hit window, runs
 * HitAction for blood overlays, sound and an OnCharacterHit message. Weapon changes and grenade
 * throws run as delayed coroutines, and the sounds use the main camera's audio source, found after
 * the first frame ends.
 */
using UnityEngine;
using System.Collections;

public class PlayerBehaviour : MonoBehaviour {			
	/// <summary>
	/// Adds up frame time during a shot period. It is not cleared when firing stops, so the first
	/// cartridge of the next burst may come early.
	/// </summary>
	private float catridgeTimeCounter = 0.0f;
	/// <summary>
	/// True from the first hit until HitAction finishes. Hits in that second still cost health but
	/// do not repeat the effects.
	/// </summary>
	private bool hitAction = false;
	public GameObject mgCatridge;
	public GameObject grenade;
	public Transform catridge_Pos;
	public Transform aoc_catridge_Pos;
	public Transform m4_shotPos;
	public Transform grenadeThrowPos;
	public GameObject mainBlood;
    public GameObject[] hdBloodSplat;
    public GameObject noiseSplat;
    public GameObject bloodParticle;
    public GameObject m4;
    public GameObject ak47;
    
    public AudioClip human_greande_Clip;
    public AudioClip human_Bullet_Hit;
    public AudioClip human_Death_Clip;
	
	private Vector3 temp = Vector3.zero;
	private float originTpAngle;
	private float lastTpAngle;
    
    private int randIndex;
    private AudioSource audioSource;
	
	// Use this for initialization
    void Awake()
    {
    }
	
	IEnumerator Start () {
	    // Waits until the end of the first frame before looking up the main camera's audio source.
	    yield return new WaitForEndOfFrame();
	    audioSource = Camera.main.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {	    
	}	
	
	void LateUpdate()
	{
		if(GlobalInfo.MainGameInfo.sitFlag || GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.levelFail || GlobalInfo.MainGameInfo.levelComplete)
		{
			return;
		}
		if(GlobalInfo.MainGameInfo.shotPeriod)
		{
			catridgeTimeCounter += Time.deltaTime;
			// At most about five cartridges a second, since the counter restarts from zero after
			// each one.
			if(catridgeTimeCounter > 0.2f)
			{
			    if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
			    {
			        Instantiate(mgCatridge,catridge_Pos.position,Quaternion.identity);					
			    }
			    else
			    {
			        Instantiate(mgCatridge,aoc_catridge_Pos.position,Quaternion.identity);					
			    }
				catridgeTimeCounter = 0.0f;
			}
		}
					
		switch(GlobalInfo.MainGameInfo.currentWeaponType)
		{
		case GlobalInfo.WeaponType.M4:		
			// temp is the aim point moved to the muzzle's height, so the angle between the two
			// directions gives the size of the elevation. The sign comes from comparing each
			// direction's angle from straight up. Example: muzzle (0,1,0), aim (0,2,1) gives 90
			// for the level direction and 45 for the aim, so the value stays +45. Aim (0,0,1)
			// gives 135, which is more than 90, so the value becomes -45.
			temp = new Vector3(GlobalInfo.MainGameInfo.aimedPos.x,m4_shotPos.position.y,GlobalInfo.MainGameInfo.aimedPos.z);
			GlobalInfo.MainGameInfo.m4_vertAngle = Vector3.Angle((temp - m4_shotPos.position).normalized,(GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
			originTpAngle = Vector3.Angle(Vector3.up,(temp - m4_shotPos.position).normalized);
			lastTpAngle = Vector3.Angle(Vector3.up,(GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
			if(originTpAngle < lastTpAngle)
			{
				GlobalInfo.MainGameInfo.m4_vertAngle = -GlobalInfo.MainGameInfo.m4_vertAngle;
			}
			break;
		// Grenade, RPG and White_Eage leave m4_vertAngle at its last value.
		case GlobalInfo.WeaponType.Grenade:				
			break;
		case GlobalInfo.WeaponType.Ak47:
			// Ak47 and Aoc repeat the M4 calculation from the same m4_shotPos and write the same
			// field.
			temp = new Vector3(GlobalInfo.MainGameInfo.aimedPos.x,m4_shotPos.position.y,GlobalInfo.MainGameInfo.aimedPos.z);
			GlobalInfo.MainGameInfo.m4_vertAngle = Vector3.Angle((temp - m4_shotPos.position).normalized,(GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
			originTpAngle = Vector3.Angle(Vector3.up,(temp - m4_shotPos.position).normalized);
			lastTpAngle = Vector3.Angle(Vector3.up,(GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
			if(originTpAngle < lastTpAngle)
			{
				GlobalInfo.MainGameInfo.m4_vertAngle = -GlobalInfo.MainGameInfo.m4_vertAngle;
			}
			break;
		case GlobalInfo.WeaponType.RPG:
			break;
		case GlobalInfo.WeaponType.Aoc:
			temp = new Vector3(GlobalInfo.MainGameInfo.aimedPos.x,m4_shotPos.position.y,GlobalInfo.MainGameInfo.aimedPos.z);
			GlobalInfo.MainGameInfo.m4_vertAngle = Vector3.Angle((temp - m4_shotPos.position).normalized,(GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
			originTpAngle = Vector3.Angle(Vector3.up,(temp - m4_shotPos.position).normalized);
			lastTpAngle = Vector3.Angle(Vector3.up,(GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
			if(originTpAngle < lastTpAngle)
			{
				GlobalInfo.MainGameInfo.m4_vertAngle = -GlobalInfo.MainGameInfo.m4_vertAngle;
			}
			break;
		case GlobalInfo.WeaponType.White_Eage:
			break;
		}
	}	
	
	void OnCharacterGrenadeThrow()
	{
	    audioSource.PlayOneShot(human_greande_Clip);
		StartCoroutine(GrenadeThrowingDelay());
	}
	
	void OnDamage (float val)
	{
        // Damage is ignored while paused or after the level ends. Health below zero also stops
        // further damage, so the death clip plays only on the call that takes health below zero. A
        // call made with health at exactly 0 still applies.
        if(GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.levelFail || GlobalInfo.MainGameInfo.levelComplete)
		{
			return;
		}
		if(GlobalInfo.MainGameInfo.health < 0)
		{
			return;
		}
		GlobalInfo.MainGameInfo.health -= val;
		if(!hitAction)
		{		
    	    audioSource.volume = 1.0f;
    	    audioSource.PlayOneShot(human_Bullet_Hit);	       
    	    StartCoroutine(HitAction());
	        SendMessage("OnCharacterHit", SendMessageOptions.DontRequireReceiver);
			hitAction = true;
		}
		// The low-health overlay turns on below 50, and nothing in this class turns it off.
		if(GlobalInfo.MainGameInfo.health < 50.0f)
		{
			mainBlood.SetActive(true);
		}		
		if(GlobalInfo.MainGameInfo.health < 0)
		{
		    audioSource.PlayOneShot(human_Death_Clip);
		}
	}
	
    public void ChangeWeapon()
    {
        // The coroutine is started by name, so StopCoroutine with the same string can stop it.
        StartCoroutine("DelayChangeWeapon");
    }
    
    IEnumerator DelayChangeWeapon()
    {
        yield return new WaitForSeconds(0.5f);
        // Only Ak47 and M4 switch the models. Any other weapon type leaves both as they were.
        if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Ak47)
        {
            m4.SetActive(false);
            ak47.SetActive(true);
        }
        else if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
        {
            m4.SetActive(true);
            ak47.SetActive(false);
        }
    }
    
    IEnumerator HitAction()
    {
        // The int overload excludes the upper bound, so the index is 0, 1 or 2, and hdBloodSplat
        // needs at least three entries.
        randIndex = Random.Range(0,3);
        hdBloodSplat[randIndex].SetActive(true);
        noiseSplat.SetActive(true);
        if(hdBloodSplat[randIndex].GetComponent<TweenAlpha>()!=null)
        {
            Destroy(hdBloodSplat[randIndex].GetComponent<TweenAlpha>());
        }
        if(noiseSplat.GetComponent<TweenAlpha>() != null)
        {
            Destroy(noiseSplat.GetComponent<TweenAlpha>());
        }
        // Destroy only takes effect at the end of the frame. Waiting here stops the GetComponent
        // calls below from finding the old tween instead of the new one.
        yield return new WaitForEndOfFrame();
        hdBloodSplat[randIndex].AddComponent<TweenAlpha>();
        // The splat fades from 0.5 to 0 alpha and the noise from 0.2 to 0, each over one second.
        hdBloodSplat[randIndex].GetComponent<TweenAlpha>().from = 0.5f;
        hdBloodSplat[randIndex].GetComponent<TweenAlpha>().to = 0.0f;
        hdBloodSplat[randIndex].GetComponent<TweenAlpha>().duration = 1.0f;        
        noiseSplat.AddComponent<TweenAlpha>();
        noiseSplat.GetComponent<TweenAlpha>().from = 0.2f;
        noiseSplat.GetComponent<TweenAlpha>().to = 0.0f;
        noiseSplat.GetComponent<TweenAlpha>().duration = 1.0f;          
        bloodParticle.SetActive(true);
        // The one-second wait matches the tween length. After it the overlays hide and a new hit
        // can trigger the effects again.
        yield return new WaitForSeconds(1.0f);
        bloodParticle.SetActive(false);
        hdBloodSplat[randIndex].SetActive(false);
        noiseSplat.SetActive(false);
        hitAction = false;
    }
    
    IEnumerator GrenadeThrowingDelay()
    {
        yield return new WaitForSeconds(0.5f);
        GameObject throwenGrenade = (GameObject)Instantiate(grenade,grenadeThrowPos.position,Quaternion.identity);
        // The direction is normalized, so the force is always 7000 whatever the distance to
        // targetPos.
        throwenGrenade.rigidbody.AddForce((GlobalInfo.MainGameInfo.targetPos - throwenGrenade.transform.position).normalized * 7000);
    }
}
