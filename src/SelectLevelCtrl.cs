/*
 * Drives the selection flow from mode to level to direction, then loading. Each pick is written to
 * PlayerPrefs ("GameMode", "GameLevel", "GameDirection") before the next screen opens, and
 * curWindow records the screen for Back. Choosing a direction loads the game scene after three
 * seconds, and Back on the mode screen returns to the previous scene. Score labels show the
 * highest value from scoresXml.LoadScore(level, mode, lane) for each group, and stay blank when it
 * is not above 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SelectLevelCtrl : MonoBehaviour {
	
	/// <summary>
	/// loading has no Back case, so Back does nothing once loading starts; btnBack is hidden then
	/// as well.
	/// </summary>
	private enum Window  {mode, level, lane, loading};
	public ScoresXml scoresXml;
	private Window curWindow;
	private int curLevel;
	private int curMode;
	private int levelsCount;
	private int modesCount;
	private SelectGuiLevelCtrl selectGuiLevelCtrl;
	public AudioSource soundPlayer;
	private string gameSceneName = "universal4";
	private string prevScene = "garage2";

	void Awake() {
		soundPlayer = GameObject.Find("SoundPlayer").GetComponent<AudioSource>();
	}

	// Use this for initialization
	void Start () {
	selectGuiLevelCtrl = GetComponent<SelectGuiLevelCtrl> ();
	// The number of levels and modes is the number of score labels, so adding a level means adding
	// a label.
	levelsCount = selectGuiLevelCtrl.scoreLevel.Length;
	modesCount = selectGuiLevelCtrl.scoreMode.Length;
	LoadVolumes();
	curWindow = Window.mode;
	LoadModeScores();
	// Hides every mode lock.
	UnlockAllLevels();
	}

	private void UnlockAllLevels() {
		selectGuiLevelCtrl.lockFreeRideMode.SetActive (false);
		selectGuiLevelCtrl.lockNightMode.SetActive (false);
		selectGuiLevelCtrl.lockRainMode.SetActive (false);
		selectGuiLevelCtrl.lockArcadeMode.SetActive (false);
		selectGuiLevelCtrl.lockRetroMode.SetActive (false);
		selectGuiLevelCtrl.lockTankMode.SetActive (false);

	}

	private void CheckForOpenLevels() {
		int realCarIndex = PlayerPrefs.GetInt("SelectedRealCarIndex");
		if (realCarIndex == Constants.VEHICLE_GAZ_13 || realCarIndex == Constants.VEHICLE_GAZ_21 || realCarIndex == Constants.VEHICLE_ZIL_114) {
			selectGuiLevelCtrl.lockRetroMode.SetActive (false);
		} else {
			selectGuiLevelCtrl.lockRetroMode.SetActive (true);
			selectGuiLevelCtrl.lockRetroMode.GetComponentInParent<Button> ().interactable = false;
		}
		if(realCarIndex == Constants.VEHICLE_TANK){
	 		selectGuiLevelCtrl.lockTankMode.SetActive (false);
			selectGuiLevelCtrl.lockFreeRideMode.SetActive (true);
			selectGuiLevelCtrl.lockFreeRideMode.GetComponentInParent<Button> ().interactable = false;
			selectGuiLevelCtrl.lockNightMode.SetActive (true);
			selectGuiLevelCtrl.lockNightMode.GetComponentInParent<Button> ().interactable = false;
			selectGuiLevelCtrl.lockRainMode.SetActive (true);
			selectGuiLevelCtrl.lockRainMode.GetComponentInParent<Button> ().interactable = false;
			selectGuiLevelCtrl.lockArcadeMode.SetActive (true);
			selectGuiLevelCtrl.lockArcadeMode.GetComponentInParent<Button> ().interactable = false;
			selectGuiLevelCtrl.lockRetroMode.SetActive (true);
			selectGuiLevelCtrl.lockRetroMode.GetComponentInParent<Button> ().interactable = false;
		} else {
			selectGuiLevelCtrl.lockTankMode.SetActive (true);
			selectGuiLevelCtrl.lockTankMode.GetComponentInParent<Button> ().interactable = false;
		}
	}
	

	public void OnBtnMode(int mode) {
		// curMode must be set before LoadLevelScores, which reads it.
		curMode = mode;
		soundPlayer.Play ();
		selectGuiLevelCtrl.ShowSelectLevelGui ();
		curWindow = Window.level;
		PlayerPrefs.SetInt ("GameMode", mode);
		LoadLevelScores ();
	}

	public void OnBtnLevel(int lvl) {
		// curLevel must be set before LoadLaneScores, which reads it along with curMode.
		curLevel = lvl;
		soundPlayer.Play ();
		selectGuiLevelCtrl.ShowSelectDirectionGui ();
		curWindow = Window.lane;
		PlayerPrefs.SetInt ("GameLevel", lvl);
		LoadLaneScores ();
	}

	public void OnBtnDirection(int dir) {
		soundPlayer.Play ();
		selectGuiLevelCtrl.ShowLoadingGui ();
		curWindow = Window.loading;
		PlayerPrefs.SetInt ("GameDirection", dir);
		StartCoroutine ("LoadSceneWithDelay");
	}

	IEnumerator LoadSceneWithDelay() {
		// The loading screen stays up for three seconds before the scene switch.
		yield return new WaitForSeconds (3f);
		SceneManager.LoadScene (gameSceneName);
	}
	public void OnBtnBack() {
		soundPlayer.Play ();
		switch (curWindow) {
		case Window.mode:
			// Shows loadingGui2 over the mode screen before leaving the scene.
			selectGuiLevelCtrl.ShowLoading ();
			SceneManager.LoadScene (prevScene);
			break;
		case Window.level:
			selectGuiLevelCtrl.ShowSelectModeGui ();
			curWindow = Window.mode;
			break;
		case Window.lane:
			selectGuiLevelCtrl.ShowSelectLevelGui ();
			curWindow = Window.level; 
			break;
		}

	}

	private void LoadVolumes() {
		float musicVolume = 0.9f;
		// Both default to 0.9 here, while MenuController uses 0.8 for sound.
		float soundVolume = 0.9f;
		if (PlayerPrefs.HasKey ("SoundVolume")) {
			soundVolume = PlayerPrefs.GetFloat ("SoundVolume");
		}
		if (PlayerPrefs.HasKey ("MusicVolume")) {
			musicVolume = PlayerPrefs.GetFloat ("MusicVolume");
		}
		// Needs active objects named "MusicPlayer" and "SoundPlayer" with an AudioSource each, or
		// this throws.
		GameObject.Find ("MusicPlayer").GetComponent<AudioSource> ().volume = musicVolume;
		GameObject.Find ("SoundPlayer").GetComponent<AudioSource> ().volume = soundVolume;
	}

	private void LoadLaneScores() {
		// There are always four lanes, 0 to 3, so scoreLane needs at least four labels.
		for (int i = 0; i < 4; i++) {
			if (scoresXml.LoadScore (curLevel, curMode, i) > 0) {
				// The "0." format rounds to a whole number with no decimal point, for example
				// 123.6 becomes "124".
				selectGuiLevelCtrl.scoreLane [i].text = scoresXml.LoadScore (curLevel, curMode, i).ToString ("0.");
			}  else {
				selectGuiLevelCtrl.scoreLane[i].text = string.Empty;
			} 
		}
	}

	private void LoadModeScores() {
		// Label i shows mode i + 1, so scoreMode[0] shows mode 1. LoadLevelScores passes curMode
		// unchanged.
		for (int i = 0; i < modesCount; i++) {
			List<float> myMaxHighscores = new List<float>();
			for (int j = 0; j < levelsCount; j++) {
				List<float> myLevelScores = new List<float>();
				for (int k = 0; k < 4; k++) {
					myLevelScores.Add (scoresXml.LoadScore (j, i + 1, k));
				}
				// An ascending sort puts the maximum last. For example {0, 12.4, 7, 0} sorts to
				// {0, 0, 7, 12.4}, so 12.4 is taken and shown as "12".
				myLevelScores.Sort ();
				myMaxHighscores.Add(myLevelScores[myLevelScores.Count - 1]);
			}
			myMaxHighscores.Sort ();
			// The highest of the per-level maxima; the label is blank if every score is 0 or less.
			if (myMaxHighscores [myMaxHighscores.Count - 1] > 0) {
				selectGuiLevelCtrl.scoreMode [i].text = myMaxHighscores [myMaxHighscores.Count - 1].ToString ("0.");
			} else {
				selectGuiLevelCtrl.scoreMode [i].text = string.Empty;
			}
		}	
	}
	private void LoadLevelScores() {
				for (int j = 0; j < levelsCount; j++) {
					List<float> myLevelScores = new List<float>();
					for (int k = 0; k < 4; k++) {
						myLevelScores.Add (scoresXml.LoadScore (j, curMode, k));
					}
					myLevelScores.Sort ();
					// The level label is blank unless its best lane score is above 0.
					if (myLevelScores [myLevelScores.Count - 1] > 0) {
						selectGuiLevelCtrl.scoreLevel [j].text = myLevelScores [myLevelScores.Count - 1].ToString ("0.");
					} else {
						selectGuiLevelCtrl.scoreLevel [j].text = string.Empty;
					}
				}
	}
}
