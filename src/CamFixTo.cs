using UnityEngine;

public class CamFixTo : MonoBehaviour {

	public Transform target;

	private Transform myTransform;

	public Vector3 offset = new Vector3(0f,0.005f,0f);

	public bool rotation = false;

	// Use this for initialization
	void Start () {
		myTransform = transform;		
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (target){			
			myTransform.position = target.position + offset;
			// Setting rotation to true keeps this object's own rotation instead of copying the
			// target's.
			if (!rotation){
				myTransform.rotation = target.rotation;
			}
		}
	}
}
