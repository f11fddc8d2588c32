/*
 * Spins around its own position every frame. When a Player-tagged collider enters, it calls
 * tankMode.GetSupply, then ignores the player's triggers for 5 seconds.
 */
using UnityEngine;
using System.Collections;

public class Supply : MonoBehaviour {
	[HideInInspector]
	public TankMode tankMode;
	public float speed;
	private Transform myTrans;
	private bool triggered;
	public Vector3 direction = Vector3.right;

	// Use this for initialization
	void Start () {
		myTrans=transform;

	}
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag=="Player" && !triggered){
			triggered=true;
			StartCoroutine("Untriggered");
			// tankMode is hidden from the Inspector, so other code has to set it before any
			// trigger.
			tankMode.GetSupply();
		}
	}
	IEnumerator Untriggered(){
		yield return new WaitForSeconds(5);
		triggered=false;
	}
	// Update is called once per frame
	void Update () {
		myTrans.RotateAround(myTrans.position , direction , Time.deltaTime * speed);
	}
}
