using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The highscore methods are empty, so the highscore fields are never filled in.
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
