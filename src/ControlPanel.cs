/*
 * Remembers which of two control types the player picked, saved in PlayerPrefs under
 * "ControlType", and marks the matching frame green while setting every other frame white. Any
 * value other than 0 or 1 is stored as 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlPanel : MonoBehaviour {

	public Image[] frames;
	private int controlType;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey ("ControlType")) {
			controlType = PlayerPrefs.GetInt ("ControlType");
		} 
		DisplayControlType ();
	}

	public void OnBtnControl(int type) {
		switch (type) {
		case 0: 		
			controlType = 0;
			break;
		case 1: 		
			controlType = 1;
			break;
		default: 
			controlType = 0;
			break;
	}
		PlayerPrefs.SetInt("ControlType", controlType);
		DisplayControlType ();
}

	private void DisplayControlType() {
		foreach (Image frame in frames) {
			frame.color = Color.white;
		}
		// frames needs at least two entries, because a saved value of 1 indexes frames[1].
		frames [controlType].color = Color.green;
	}
}
