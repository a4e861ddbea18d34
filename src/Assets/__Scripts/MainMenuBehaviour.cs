/*
 * Drives the main menu. It applies the shared sound flag to the audio listener and the toggle's
 * sprite, and shows a banner ad. It also switches between the menu panel and an exit confirmation
 * panel, tracking which one is up so Escape can go back and forth. The play button shows an ad,
 * hides the banner and starts a delayed load of the level select scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuBehaviour : MonoBehaviour
{
		/// <summary>
		/// 0 while the menu panel shows, 1 while the exit panel shows. Both the Escape handler and
		/// the panel buttons set it.
		/// </summary>
		private int menuState;
		public Sprite sound_on;
		public Sprite sound_off;
		public Button soundImg;
		public AudioSource butAudioSource;
		public AudioClip butSound;
		public GameObject menuPanel;
		public GameObject exitPanel;

		public string AppFireWorks;
		public string AppAD;
		public string AppAudio;
		
			
		// Use this for initialization
		void Start ()
		{
				// soundFlag is static and outlives the scene, so coming back here restores the
				// last choice. It mutes or unmutes all audio through the listener's global volume.
				if (GlobalInfo.MainGameInfo.soundFlag) {
						AudioListener.volume = 1.0f;
						soundImg.GetComponent<Image> ().sprite = sound_on;
				} else {
						AudioListener.volume = 0.0f;
						soundImg.GetComponent<Image> ().sprite = sound_off;
				}
				
				menuState = 0;
				ConsoliAds.Instance.showAdmobBanner();
		}
		
		// Update is called once per frame
		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Escape)) {
						if (menuState == 0) {
								print ("Go to Exit Panel");
								menuState = 1;
								OnExitButtonPressed ();
						} else if (menuState == 1) {
								print ("Go to main menu");
								menuState = 0;
								OnNoExitButtonPressed ();
						}
				}
		}
		
		public void OnPlayButtonPressed ()
		{
				butAudioSource.PlayOneShot (butSound);
				StartCoroutine (GoToLevelSelect ());
				// The ad calls run at once, while the scene load waits inside the coroutine.
				ConsoliAds.Instance.ShowAd (1);
				ConsoliAds.Instance.hideAdmobBanner();
		}
		
		IEnumerator GoToLevelSelect ()
		{
				// The half-second wait lets the click clip finish before scene 2 replaces this
				// one.
				yield return new WaitForSeconds (0.5f);
				Application.LoadLevel (2);
		}
		
		public void OnMoreButtonPressed ()
		{
				butAudioSource.PlayOneShot (butSound);
				Application.OpenURL ("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
		}
		
		public void OnRateButtonPressed ()
		{
				butAudioSource.PlayOneShot (butSound);
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.commando.last.shooter.action");
		}
		
		
		public void PrivacyButtonPressed ()
		{
				Application.OpenURL ("http://www.privacy.example/privacy-policy.php");
		}

		public void OnSoundButtonPressed ()
		{
				// Flips the flag first, then applies it the same way Start does. The click plays
				// afterwards, so turning sound off also silences its own click.
				GlobalInfo.MainGameInfo.soundFlag = !GlobalInfo.MainGameInfo.soundFlag;
				if (GlobalInfo.MainGameInfo.soundFlag) {
						AudioListener.volume = 1.0f;
						soundImg.GetComponent<Image> ().sprite = sound_on;
				} else {
						AudioListener.volume = 0.0f;
						soundImg.GetComponent<Image> ().sprite = sound_off;
				}
				butAudioSource.PlayOneShot (butSound);
		}
		
		public void OnExitButtonPressed ()
		{
				menuState = 1;
				butAudioSource.PlayOneShot (butSound);
				menuPanel.SetActive (false);
				exitPanel.SetActive (true);
		}
		
		public void OnYesExitButtonPressed ()
		{
				butAudioSource.PlayOneShot (butSound);
				Application.Quit ();
		}
		
		public void OnNoExitButtonPressed ()
		{
				menuState = 0;
				butAudioSource.PlayOneShot (butSound);
				exitPanel.SetActive (false);
				menuPanel.SetActive (true);
		}
}
