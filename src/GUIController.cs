using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The race's GUI on the object tagged MAIN: the live score, high-speed and opposing-lane labels,
/// the floating overtake messages and the results panel that Scores fills when the race ends.
/// </summary>
public class GUIController : MonoBehaviour {

	public Text scoreLbl;
	public Text highSpeedLbl;
	public Text opposingLaneLbl;
	public GameObject floatingMessagePrefab;
	public Transform floatingMessagesParent;
	// Carries Pause, so showing it freezes the game.
	public GameObject resultsPanel;

	public Text yourScores;
	public Text totalDistance;
	public Text totalHighSpeed;
	public Text totalOpposingLane;
	public Text totalOvertakes;
	public Text cashDistance;
	public Text cashHighSpeed;
	public Text cashOpposingLane;
	public Text cashOvertakes;
	public Text yourCash;
	public Text highscoreLabel;

	private string garageSceneName = "garage2";

	public void ShowScore(string score, Color color) {
		scoreLbl.text = score;
		scoreLbl.color = color;
	}

	/// <summary>
	/// Hidden when show is false; seconds is only read when shown.
	/// </summary>
	public void ShowHighSpeed(bool show, string seconds) {
		highSpeedLbl.gameObject.SetActive(show);
		if (show) highSpeedLbl.text = seconds;
	}

	public void ShowOpposingLane(bool show, string seconds) {
		opposingLaneLbl.gameObject.SetActive(show);
		if (show) opposingLaneLbl.text = seconds;
	}

	public void ShowFloatingMessage(string message) {
		GameObject floatingMessage = Instantiate(floatingMessagePrefab);
		floatingMessage.transform.SetParent(floatingMessagesParent, false);
		floatingMessage.GetComponent<Text>().text = message;
	}

	public void ShowResults() {
		resultsPanel.SetActive(true);
	}

	public void OnBtnToGarage() {
		SceneManager.LoadScene(garageSceneName);
	}
}
