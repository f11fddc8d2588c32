/*
 * Hides every direct child in Start, collects them, then activates one chosen at random;
 * Random.Range's integer upper bound is exclusive.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hints : MonoBehaviour {

	public List<Transform> hints = new List<Transform>();
	// Use this for initialization
	void Start () {
		foreach (Transform child in transform) {
			child.gameObject.SetActive (false);
			hints.Add(child);
		}
		ShowHint ();
	}

	private void ShowHint() {
		hints[Random.Range(0, hints.Count)].gameObject.SetActive(true);
	}

}
