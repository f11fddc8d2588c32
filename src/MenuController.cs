/*
 * Runs the main menu scene. Start resets the global time scale and audio pause, shows the menu,
 * finds the GarageController2 on "MAIN2", applies the saved volumes and shows the Google Play
 * buttons only for that market. Button handlers play the click sound, then open links, switch
 * panels, change language or move to the garage view. Leaving options saves the language and the
 * volumes.
 */
using UnityEngine;
using System.Collections;

public class MenuController : MonoBehaviour {

	public GameObject menuGui;
	public GameObject garageGui;
	public GameObject podium;
	private GarageController2 garageController;

    /// <summary>
    /// Amount of money TakeDailyBonus adds to the player.
    /// </summary>
    public int dailyBonus;

	public string playLevel;
	public string bundleIdentifier;
	public string VkLink;
	public string FbLink;
	public AudioSource soundPlayer;
	public AudioSource[] music;
	public AudioSource[] sound;
	public UnityEngine.UI.Slider musicSlider;
	public UnityEngine.UI.Slider soundSlider;
	/// <summary>
	/// Defaults used when PlayerPrefs has no saved volume.
	/// </summary>
	private float musicVolume = 0.9f;
	private float soundVolume = 0.8f;
	private GUIMenuController guiMenuCtrl;
	// Use this for initialization

	void Awake() {
		soundPlayer = GameObject.Find ("SoundPlayer").GetComponent<AudioSource> ();	
	}
	void Start () {
		// Time.timeScale and AudioListener.pause are global, so values set by an earlier scene
		// would otherwise carry into this menu.
		Time.timeScale = 1;
		AudioListener.pause = false;
		guiMenuCtrl = GetComponent<GUIMenuController> ();
		guiMenuCtrl.ShowMenuGui ();
		// Find returns only active objects; if "MAIN2" is missing, GetComponent throws here.
		garageController = GameObject.Find("MAIN2").GetComponent<GarageController2>();
		LoadVolumes ();

		if (AdsManager.Instance && AdsManager.Instance.market == AdsManager.Market.GooglePlay) {
			guiMenuCtrl.ShowGooglePlayItems (true);
		}
		else {
			guiMenuCtrl.ShowGooglePlayItems (false);
		}
	}
		
     public void OnBtnVK() {
		soundPlayer.Play ();
		if (VkLink != string.Empty && !VkLink.Equals(string.Empty)) {
			Application.OpenURL (VkLink);
		}
		else {
			Debug.Log("VK Link not defined");
		}
	}

	public void OnBtnFB() {
		soundPlayer.Play ();
		if (FbLink != string.Empty && !FbLink.Equals(string.Empty)) {
			Application.OpenURL (FbLink);
		}
		else {
			Debug.Log("FB Link not defined");
		}
	}


	public void OnBtnMoreGames() {
		soundPlayer.Play ();
		if (AdsManager.Instance) {
			// Google Play builds call TryOurGames; any other market calls ShowMoreGames.
			if (AdsManager.Instance.market == AdsManager.Market.GooglePlay) {
				AdsManager.Instance.TryOurGames ();
			} else {
				AdsManager.Instance.ShowMoreGames ();
			}
		}
	}

	public void OnBtnExit() {
		// Sign-out happens as soon as the exit panel opens, before the player confirms.
		if (Social2.Instance) {
			Social2.Instance.SignOut ();
		}
		soundPlayer.Play ();
		guiMenuCtrl.panelExit.SetActive (true);
	}

	public void OnBtnExitOk() {
		Application.Quit ();
	}

	public void OnBtnExitTryOurGames() {
		if (AdsManager.Instance) {
				AdsManager.Instance.TryOurGames ();	
		}
	}
	public void OnBtnPlay() {
		soundPlayer.Play ();
		menuGui.SetActive (false);
		garageGui.SetActive(true);
		garageController.CamView(1);

		// ShowCar is deferred by one frame, so it runs after the garage GUI activated above. The
		// string must match the coroutine's name.
		StartCoroutine ("ShowCarNextFrame");
	}

	IEnumerator ShowCarNextFrame() {
		yield return null;
		garageController.ShowCar ();
	}

	public void OnBtnMultiplayer() {
	}
	
	public void OnBtnOptions() {
		soundPlayer.Play ();
		guiMenuCtrl.ShowOptionsGui ();
	}

	public void OnBtnRate() {
		soundPlayer.Play ();
		if (bundleIdentifier != string.Empty && !bundleIdentifier.Equals(string.Empty)) {
			// Builds the Play Store page URL from bundleIdentifier.
			Application.OpenURL ("https://play.google.com/store/apps/details?id="+bundleIdentifier);
		}
		else {
			Debug.Log("Google Play Game Link not defined");
		}
	}

	public void OnBtnNoAds() {
		soundPlayer.Play ();
	}

	public void OnBtnLang() {
		soundPlayer.Play ();
		Localizator.Instance.ChangeLang ();
	}

	/// <summary>
	/// OnBtnOptions toggles, so from the options panel this returns to the main menu before the
	/// language and volumes are saved.
	/// </summary>
	public void OnBtnBack() {
		soundPlayer.Play ();
		OnBtnOptions ();
		Localizator.Instance.SaveLang ();
		SaveVolumes ();

	}
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// soundVolume is updated inside the loop, so an empty array leaves the stored value unchanged.
	/// </summary>
	public void SliderVolumeSound(float value) {
		foreach(AudioSource sound in sound) {
		 sound.volume = value;
		 soundVolume = value;
		}
	}

	public void SliderVolumeMusic(float value) {
		foreach(AudioSource music in music) {
			music.volume = value;
			musicVolume = value;
		}
	}

	private void SaveVolumes() {
		PlayerPrefs.SetFloat ("SoundVolume", soundVolume);
		PlayerPrefs.SetFloat ("MusicVolume", musicVolume);
	}

	/// <summary>
	/// Applies saved or default volumes to the sources and also moves the sliders to match.
	/// </summary>
	private void LoadVolumes() {
		if (PlayerPrefs.HasKey ("SoundVolume")) {
			soundVolume = PlayerPrefs.GetFloat ("SoundVolume");
		}
		if (PlayerPrefs.HasKey ("MusicVolume")) {
			musicVolume = PlayerPrefs.GetFloat ("MusicVolume");
		}
		SliderVolumeSound (soundVolume);
		soundSlider.value = soundVolume;
		SliderVolumeMusic (musicVolume);
		musicSlider.value = musicVolume;
									
	}

	/// <summary>
	/// Looks up "MAIN2" again instead of using garageController, so it also works before Start has
	/// run.
	/// </summary>
	public void TakeDailyBonus() {
		GameObject mainGarage = GameObject.Find ("MAIN2");
		GarageController2 garage = mainGarage.GetComponent<GarageController2> ();
		garage.AddPlayerMoney(dailyBonus);
	}

	public void ShowLeaderboard() {
		if (Social2.Instance) {
		Social2.Instance.ShowLeaderboard();
		}
	}

	public void ShowAchievements() {
		if (Social2.Instance) {
			Social2.Instance.ShowAchievements();
		}
	}

	public void LogInToSocial() {
		if (Social2.Instance) {
			Social2.Instance.Init ();
		}
	}
}
