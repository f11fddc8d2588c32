using UnityEngine;

/// <summary>
/// Carries no behaviour in its shown code.
/// </summary>
public class GameLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
