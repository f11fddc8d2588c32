/*
 * Stays at a fixed z offset from the player, copying the player's rotation, and disables every
 * traffic car that enters its trigger, which returns that car to the pool.
 */
using UnityEngine;

public class TrafficDestroyer : MonoBehaviour {

	Transform target;
	public float offsetZ;
	Transform myTransform;
	
	void Start()
	{
		this.myTransform = this.transform;
		
		this.target = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	void LateUpdate()
	{
		if (this.target)
		{
			Vector3 newPosition = this.myTransform.position;
			newPosition.z = this.target.position.z + this.offsetZ;
			this.myTransform.position = newPosition;
			myTransform.rotation = target.rotation;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "TrafficCar")
		{
			other.gameObject.SendMessage("DisableCar");
		}
	}
}
