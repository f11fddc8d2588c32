using UnityEngine;

public class Rotate : MonoBehaviour {
	public Vector3 direction = Vector3.right;
	public float speed;
	private Transform myTrans;
	private MeshRenderer mr;
	// Use this for initialization
	void Start () {
		myTrans=transform;
		mr=myTrans.GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if(mr.enabled)
			myTrans.Rotate(direction, Time.deltaTime*speed);
	}
	/// <summary>
	/// Turning the component off while the mesh is off screen stops Update, so hidden props cost
	/// nothing; it turns back on when seen again.
	/// </summary>
	void OnBecameVisible(){
		enabled = true;
	}
	void OnBecameInvisible(){
		enabled = false;
	}
}
