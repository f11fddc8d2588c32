/*
 * Holds the level-selection screens and shows one at a time: each Show method first hides the four
 * main screens and then enables one. The lock overlays and score labels are filled in by
 * SelectLevelCtrl, which also sets the number of levels and modes from these arrays' lengths.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectGuiLevelCtrl : MonoBehaviour {

	public GameObject selectModeGui;
	public GameObject selectLevelGui;
	public GameObject selectDirectionGui;
	public GameObject loadingGui;
	public GameObject loadingGui2;
	public GameObject btnBack;

	public GameObject lockFreeRideMode;
	public GameObject lockNightMode;
	public GameObject lockRainMode;
	public GameObject lockArcadeMode;
	public GameObject lockTankMode;
	public GameObject lockRetroMode;
	public GameObject sliderPanel;

	public Text[] scoreMode;
	public Text[] scoreLevel;
	public Text[] scoreLane;

	// Use this for initialization
	void Start () {

		ShowSelectModeGui ();
	}

	/// <summary>
	/// loadingGui2 and btnBack are left untouched here.
	/// </summary>
	public void DisableAllGui() {
	selectModeGui.SetActive(false);
	selectLevelGui.SetActive (false);
	selectDirectionGui.SetActive (false);
	loadingGui.SetActive (false);
	}

	public void ShowSelectModeGui() {
		DisableAllGui ();
		selectModeGui.SetActive (true);
	}

	public void ShowSelectLevelGui() {
		DisableAllGui ();
		selectLevelGui.SetActive (true);
	}
	public void ShowSelectDirectionGui() {
		DisableAllGui ();
		selectDirectionGui.SetActive (true);
	}

	/// <summary>
	/// Hides the back button so the choice can't be undone once loading starts.
	/// </summary>
	public void ShowLoadingGui() {
		DisableAllGui ();
		btnBack.SetActive (false);
		loadingGui.SetActive (true);
	}

	/// <summary>
	/// Overlays loadingGui2 without hiding the current screen; SelectLevelCtrl uses it just before
	/// returning to the previous scene.
	/// </summary>
	public void ShowLoading() {
		loadingGui2.SetActive (true);
	}
}
