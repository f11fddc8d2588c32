using UnityEngine;

public class MaterialChange : MonoBehaviour {
	public Material dayMaterial;
	public Material nightMaterial;
	private GameController2 gameCtrl;
	// Use this for initialization
	void Awake() {
		gameCtrl = GameObject.FindGameObjectWithTag ("MAIN").GetComponent<GameController2> ();
	
	}

	/// <summary>
	/// Mode 3 swaps in the night material, read from GameController2 on the object tagged MAIN.
	/// </summary>
	void Start () {
		int mode = gameCtrl.CurGameMode;
	    if(mode == Constants.NIGHT_MODE) {
			GetComponent<Renderer> ().material = nightMaterial;
		}

	}

	// Update is called once per frame
	void Update () {
	
	}
}
