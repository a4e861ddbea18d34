/*
 * Runs the mission select screen. It reads the highest unlocked mission from player prefs and
 * shows lock images over the missions above it. A mission button records that mission's zero-based
 * index in the shared game info and loads scene 3. Escape or the return button plays a click,
 * waits, loads scene 1 and requests an ad.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectBehaviour : MonoBehaviour {
		
		private int currentMaxLevelNo;
		public GameObject[] lock_Img;
		public AudioSource butSound;
		public AudioClip butClip;
		// Use this for initialization
		void Start () {
				// GetInt returns 0 when the key is missing, so a fresh install has only mission 1
				// open.
				currentMaxLevelNo = PlayerPrefs.GetInt("MaxLevels");
				// Shows the lock image for every slot above the stored value, up to index 6. For
				// example, with 2 stored, images 3 to 6 show and missions 1 to 3 stay open.
				// lock_Img needs at least seven entries.
				for(int i = currentMaxLevelNo+1;i<7;i++)
				{
						lock_Img[i].SetActive(true);
				}
				
		}
		
		// Update is called once per frame
		void Update () {
				if(Input.GetKeyDown(KeyCode.Escape))
				{
						OnReturnToMain();
				}
		}
		
		public void OnMission_1()
		{
		butSound.Play();
				print ("Mission_1");
				GlobalInfo.MainGameInfo.currentMission = 0;
				Application.LoadLevel(3);
		}
		
		public void OnMission_2()
		{
		butSound.Play();
				// The click plays before this check, so a locked mission still makes the sound.
				// Each mission N needs a stored value of at least N-1.
				if(currentMaxLevelNo < 1)
				{
						return;
				}
				print ("Mission_2");
				GlobalInfo.MainGameInfo.currentMission = 1;
				Application.LoadLevel(3);
		}
		
		public void OnMission_3()
		{
		butSound.Play();
				if(currentMaxLevelNo<2)
				{
						return;
				}
				print ("Mission_3");
				GlobalInfo.MainGameInfo.currentMission = 2;
				Application.LoadLevel(3);
		}
		
		public void OnMission_4()
		{
		butSound.Play();
				if(currentMaxLevelNo<3)
				{
						return;
				}
				print ("Mission_4");
				GlobalInfo.MainGameInfo.currentMission = 3;
				Application.LoadLevel(3);
		}

		public void OnMission_5()
		{
		butSound.Play();
			if(currentMaxLevelNo<4)
			{
				return;
			}
			print ("Mission_5");
			GlobalInfo.MainGameInfo.currentMission = 4;
			Application.LoadLevel(3);
		}
		
		public void OnMission_6()
		{
		butSound.Play();
			if(currentMaxLevelNo<5)
			{
				return;
			}
			print ("Mission_6");
			GlobalInfo.MainGameInfo.currentMission = 5;
			Application.LoadLevel(3);
		}
		
		public void OnMission_7()
		{
		butSound.Play();
				if(currentMaxLevelNo<6)
				{
						return;
				}
				print ("Mission_7");
				GlobalInfo.MainGameInfo.currentMission = 6;
				Application.LoadLevel(3);
		}		
		
		public void OnReturnToMain()
		{
		butSound.PlayOneShot(butClip);
				StartCoroutine(ReturnToMain());
		}
		
		IEnumerator ReturnToMain()
		{
				// The half-second wait lets the click clip play before the scene is replaced.
				yield return new WaitForSeconds(0.5f);
				Application.LoadLevel(1);
				ConsoliAds.Instance.ShowAd(0);
		}
}
