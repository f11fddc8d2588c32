using UnityEngine;
using UnitySampleAssets.Utility;

/// <summary>
/// Starts the race from the race scene's object tagged MAIN: reads the mode, level and direction the
/// level select saved, creates the selected car, turns on the level and mode roots, spawns traffic
/// and ends the race when the car crashes.
/// </summary>
public class GameController2 : MonoBehaviour {

	// Same order as the garage's carsPrefabName, so SelectedCarIndex names the same car.
	public string[] carsPrefabName;
	// One root for each level (CITY_LEVEL, SPORT_LEVEL) and one for each GameModeEnum value.
	public GameObject[] gameLevels;
	public GameObject[] gameModes;
	public TrafficSpawner2 trafficSpawner;
	public float spawnInterval = 1.5f;

	private int curGameMode;
	private int curGameLevel;
	private int curGameDirection;
	private Transform playerCar;
	private float spawnTime;
	private RoadLine spawnRoadLine = RoadLine.Left;
	private bool raceOver;

	public int CurGameMode { get { return curGameMode; } }
	public int CurGameLevel { get { return curGameLevel; } }
	public int CurGameDirection { get { return curGameDirection; } }

	/// <summary>
	/// Runs before any Start, so the other scripts read the mode, level and direction and find the car
	/// tagged Player in their Start.
	/// </summary>
	void Awake() {
		curGameMode = PlayerPrefs.GetInt("GameMode");
		curGameLevel = PlayerPrefs.GetInt("GameLevel");
		curGameDirection = PlayerPrefs.GetInt("GameDirection");

		string carName = carsPrefabName[PlayerPrefs.GetInt("SelectedCarIndex")];
		playerCar = ((GameObject)Instantiate(Resources.Load("Cars/" + carName), Vector3.zero, Quaternion.identity)).transform;

		for (int i = 0; i < gameLevels.Length; i++) {
			gameLevels[i].SetActive(i == curGameLevel);
		}
		for (int i = 0; i < gameModes.Length; i++) {
			gameModes[i].SetActive(i == curGameMode);
		}
	}

	void Start() {
		TuningController.Instance.SetCurrentCarGame(playerCar);
		Scores.Instance.SetPlayer(playerCar);
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<FollowTarget>().target = playerCar;
		foreach (CamFixTo camFixTo in FindObjectsOfType<CamFixTo>()) {
			camFixTo.target = playerCar;
		}
		GetComponent<InputController>().InputType = PlayerPrefs.GetInt("ControlType");
	}

	void Update() {
		if (raceOver) return;
		spawnTime += Time.deltaTime;
		if (spawnTime >= spawnInterval) {
			spawnTime = 0;
			trafficSpawner.Spawn(spawnRoadLine);
			spawnRoadLine = (spawnRoadLine == RoadLine.Left) ? RoadLine.Right : RoadLine.Left;
		}
	}

	/// <summary>
	/// Told by PlayerCar. Scores pays and saves first, then the tutorial shows its finish or the
	/// results panel opens.
	/// </summary>
	public void PlayerCrashed() {
		raceOver = true;
		Scores.Instance.SendMessage("PlayerCrashed");
		if (curGameMode == Constants.TUTORIAL_MODE) {
			gameModes[curGameMode].GetComponent<TutorialMode>().Finished();
		} else {
			GetComponent<GUIController>().ShowResults();
		}
	}
}
