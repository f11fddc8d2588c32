/*
 * Pools traffic cars. Awake builds one instance per prefab name from Resources "Traffic/", parents
 * it here, disables it and parks it at initPos. GetCar hands out a random free car, enabled and
 * with lights and shadow set for night or day. TrafficDestroyer and the car itself disable it
 * again to return it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficCars : MonoBehaviour {
	
	public string[] trafficCarPrefabName;
	public int trafficCarPoolSize;
	public Vector3 initPos;
	
	int gameMode;
	
	List<GameObject> trafficCars = new List<GameObject>();
	List<GameObject> unusedCars = new List<GameObject>();
	
	void Awake()
	{
		GameObject newTrafficCar = null;
		for(int i = 0; i < this.trafficCarPrefabName.Length; i++)
		{
			newTrafficCar = (GameObject)Instantiate(Resources.Load("Traffic/" + this.trafficCarPrefabName[i]), Vector3.zero, Quaternion.identity);
			newTrafficCar.transform.SetParent(this.transform);
			this.trafficCars.Add(newTrafficCar);
			
			newTrafficCar.GetComponent<TrafficCar>().DisableCar();
			newTrafficCar.transform.position = initPos;
		}
	}
	
	void Start()
	{
		gameMode = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController2>().CurGameMode;
	}
	
	public GameObject GetCar()
	{
		// The free list is rebuilt from scratch on each call; a car counts as free while its
		// TrafficCar component is disabled.
		this.unusedCars.Clear();
		foreach(GameObject car in this.trafficCars)
		{
			if(!car.GetComponent<TrafficCar>().enabled)
				this.unusedCars.Add(car);
		}
		
		if(this.unusedCars.Count > 0)
		{
			GameObject newCar = this.unusedCars[Random.Range(0, this.unusedCars.Count)];
			TrafficCar newCarScript = newCar.GetComponent<TrafficCar>();
			newCarScript.EnableCar();
			
			
			// Night mode turns the lights on and the shadow off; every other mode does the
			// reverse.
			if (gameMode != Constants.NIGHT_MODE)
			{
				if (newCarScript.lights)
					newCarScript.lights.SetActive(false);
				if (newCarScript.shadow)
					newCarScript.shadow.SetActive(true);
			}
			else
			{
				if (newCarScript.lights)
					newCarScript.lights.SetActive(true);
				if (newCarScript.shadow)
					newCarScript.shadow.SetActive(false);
			}
			
			return newCar;
		}
		
		// Returns null when every car is in use, and TrafficSpawner2 then spawns nothing.
		return null;
	}
}
