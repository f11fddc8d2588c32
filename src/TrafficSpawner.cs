/*
 * A second pool built from this object's children, which Start disables and parks at initPos.
 * GetTrafficCar returns a random free child whose roadLine matches the one asked for.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficSpawner : MonoBehaviour
{
	public Vector3 initPos;
	public List<Transform> trafficCar = new List<Transform>();
	
	void Start()
	{
		foreach (Transform child in this.transform)
		{
			this.trafficCar.Add(child);
			
			child.GetComponent<TrafficCar>().DisableCar();
			
			child.position = this.initPos;
		}
	}
	
	public Transform GetTrafficCar(RoadLine roadLine)
	{
		List<Transform> cars = new List<Transform>();
		foreach (Transform car in this.trafficCar)
		{
			TrafficCar carScript = car.GetComponent<TrafficCar>();
			
			if (!carScript.enabled && carScript.roadLine == roadLine)
			{
				cars.Add(car);
			}
		}
		// Needs at least one free car in that lane. With none, Random.Range(0, 0) returns 0 and
		// indexing the empty list throws.
		return cars[Random.Range(0, cars.Count)];
	}
	
}
