// Stand-in for the ConsoliAds ad service, which is not rebuilt: each call prints one line.
using UnityEngine;

public class ConsoliAds
{
	public static readonly ConsoliAds Instance = new ConsoliAds();

	public void ShowAd(int sceneIndex) { Engine.Log("ad shown (" + sceneIndex + ")"); }
	public void showAdmobBanner() { Engine.Log("banner shown"); }
	public void hideAdmobBanner() { Engine.Log("banner hidden"); }
}
