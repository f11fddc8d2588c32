using UnityEngine;

/// <summary>
/// The game's front to its ad networks (the Ads enum names them). Stand-in: the networks are not
/// part of this build, so AdsManager logs the ads it would show and grants the rewarded video at
/// once. Kept across scenes like Social2 and Localizator.
/// </summary>
public class AdsManager : MonoBehaviour {

	public enum Market {
		GooglePlay, // Google Play (+Android Market)
		Amazon, // Amazon Appstore
		AppStore // Apple AppStore
	}

	public static AdsManager Instance { get; private set; }

	public Market market;
	public string developerId;
	public int rewardedVideosWatched;

	void Awake() {
		if (Instance) {
			DestroyImmediate(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}
	}

	public void ShowAds(Location location) {
		Debug.Log("Ads: interstitial at " + location);
	}

	/// <summary>
	/// The video counts as watched, and the reward goes to the object tagged MAIN (the garage gives 500).
	/// </summary>
	public void ShowAdsReward() {
		rewardedVideosWatched++;
		Debug.Log("Ads: rewarded video watched");
		GameObject mainObj = GameObject.FindGameObjectWithTag("MAIN");
		if (mainObj) {
			mainObj.SendMessage("FreeCoinsReward");
		}
	}

	public void TryOurGames() {
		switch (market) {
		case Market.GooglePlay:
			Application.OpenURL("https://play.google.com/store/apps/developer?id=" + developerId);
			break;
		case Market.Amazon:
			Application.OpenURL("amzn://apps/android?showAll=1&p=" + GPGSIds.BUNDLE_ID);
			break;
		case Market.AppStore:
			Application.OpenURL("https://apps.apple.com/developer/id" + developerId);
			break;
		}
	}

	public void ShowMoreGames() {
		Debug.Log("Ads: more games wall");
	}
}
