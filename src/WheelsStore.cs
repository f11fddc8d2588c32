/*
 * Exposes the wheels array through a static Instance that the latest Awake sets.
 */
using UnityEngine;

public class WheelsStore : MonoBehaviour {

	public Transform[] wheels;

	public static WheelsStore Instance;

	void Awake() {
		Instance = this;
	
	}
}
