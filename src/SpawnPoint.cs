/*
 * Marks this point as not clear while a TrafficCar-tagged collider overlaps its trigger. The used
 * flag records a hand-out, and ResetClear restores both flags.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {
	public bool clear=true;
	public bool used;
	
	[Range(0,1)]
	public int part;

	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag.Equals("TrafficCar")){
			clear=false;
		}
	}
	void OnTriggerStay(Collider other){
		if(other.gameObject.tag.Equals("TrafficCar")){
			clear=false;
		}
	}
	void OnTriggerExit(Collider other){
		if(other.gameObject.tag.Equals("TrafficCar")){
			clear=true;
		}
	}
	public void ResetClear() {
		clear=true;
		used=false;
	}
}
