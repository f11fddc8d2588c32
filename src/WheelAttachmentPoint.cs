using UnityEngine;

/// <summary>
/// Holds the Euler angles that Wheels applies to a wheel spawned at this point.
/// </summary>
public class WheelAttachmentPoint : MonoBehaviour {

	public Vector3 rotation;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
