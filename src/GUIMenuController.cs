/*
 * Switches the main menu's panels on and off for MenuController, which calls these methods from
 * its button handlers. Each method only sets GameObject active flags. The Google Play buttons are
 * shown or hidden together as one group.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUIMenuController : MonoBehaviour {

	public GameObject mainMenuGui;
	public GameObject garageGui;
	public GameObject optionsGui;
	public GameObject dailyBonus;
	public GameObject dailyBonusPanelOnlyMoney;
	public GameObject dailyBonusPanelMoneyCar;
	public GameObject btnRemoveAds;
	public GameObject dialogRemoveAds;
	public GameObject panelExit;
	public GameObject btnRate;
	public GameObject btnTryOurGames;
	public GameObject moreGamesPanel;
	public AudioSource soundPlayer;

	// Use this for initialization
	void Awake () {
		// Replaces any AudioSource set in the inspector with the one on the scene object named
		// "SoundPlayer". If no such active object exists, Find returns null and the GetComponent
		// call throws.
		soundPlayer = GameObject.Find ("SoundPlayer").GetComponent<AudioSource>();	
	}

	public void ShowMenuGui() {
		mainMenuGui.SetActive (true);
		optionsGui.SetActive (false);
		garageGui.SetActive (false);	
	}


	private void ShowBtnRemoveAds() {
		bool isAdFree = false;
		if (isAdFree) {
			btnRemoveAds.SetActive (false);
		} else {
			btnRemoveAds.SetActive (true);
		}
	}
	
	public void ShowOptionsGui() {
		// Toggles on activeSelf, so calling this twice returns to the main menu.
		// MenuController.OnBtnBack relies on this to close the options panel.
		if (!optionsGui.activeSelf) {
			optionsGui.SetActive (true);
			mainMenuGui.SetActive (false);
		} else {
			optionsGui.SetActive (false);
			mainMenuGui.SetActive (true);
		}
	}

	

	public void ShowDialogRemoveAds() {
		soundPlayer.Play ();
		dialogRemoveAds.SetActive (true);
	}

	public void ShowGooglePlayItems(bool show) {
		btnRate.SetActive (show);
		btnTryOurGames.SetActive (show);
		moreGamesPanel.SetActive (show);
	}

}
