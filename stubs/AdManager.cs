// Stand-in for the ad networks: no ad is shown; interstitials and reward videos count as watched to the end.
using UnityEngine;

public class AdManager : MonoBehaviour {
	public bool showAds = true;

	private static AdManager s_Instance = null;
	public static AdManager instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(AdManager)) as AdManager;
			}
			if(s_Instance == null)
			{
				GameObject amanager = new GameObject("AdManager");
				s_Instance = amanager.AddComponent(typeof(AdManager)) as AdManager;
				Debug.Log("Could not locate an AdManager object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	public void setupAds() {
		Debug.Log("AdManager.setupAds");
	}

	public void showBannerAd() {
		Debug.Log(showAds ? "AdManager: banner ad shows" : "AdManager: no banner ad (ads off)");
	}

	public void showInterAd(string caller, string network) {
		Debug.Log("AdManager: interstitial ad from " + network + " for " + caller + " watched");
		Engine.broadcast("OnAdComplete_" + caller);
	}

	public void showRewardedVideo(string caller) {
		Debug.Log("AdManager: reward video for " + caller + " watched");
		Engine.broadcast("OnCompletedRewardVideo");
	}
}
