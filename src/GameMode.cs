using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The highscore fields are never filled in by the shown methods.
/// </summary>
public class GameMode : MonoBehaviour {

	public string  gameMode;
	public Text highscoreLbl; 

	private SelectGuiLevelCtrl selectGuiLevelCtrl;
	private float highscoreMode0;
	private float highscoreMode1;
	private float highscoreMode2;
	private float highscoreMode3;


	void Awake() {
		selectGuiLevelCtrl = GameObject.FindGameObjectWithTag ("MAIN").GetComponent<SelectGuiLevelCtrl> ();
	}

	void Start () {
	
		LoadHighscores ();
		ShowMaxLvlHighscore ();
	}



	private void LoadHighscores() {
	}

	private void ShowMaxLvlHighscore() {
	}

	public void ShowHighscores() {
	}

}
