/*
 * Places pooled cars at spawn points that move with the player at a fixed z offset. Spawn takes a
 * car from TrafficCars and picks one of four points: 0 or 1 for a left call, 2 or 3 otherwise. It
 * moves the car to that point, then sets the car's road line from the game direction read in
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficSpawner2 : MonoBehaviour
{
	public float offsetZ;
	public TrafficCars trafficCars;
	
	public Transform[] spawnPoint;
	
	Transform myTransform;
	
	Transform target;
	
	int gameLane;
	
	
	void Start()
	{
		
		myTransform = this.transform;
		
		this.target = GameObject.FindGameObjectWithTag("Player").transform;
		
		this.gameLane = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController2>().CurGameDirection;
	}
	
	void LateUpdate()
	{
		if (this.target)
		{
			Vector3 newPosition = this.myTransform.position;
			newPosition.z = this.target.position.z + this.offsetZ;
			this.myTransform.position = newPosition;
		}
	}
	
	List<int> spawnPointList = new List<int>();
	int curSpawnPoint;
	
	bool firstPairToggle;
	bool secondPairToggle;
	
	/// <summary>
	/// Each counter makes its pair alternate and then repeat one point. Left spawns go
	/// 0,1,0,0,1,0,1,1 and right spawns go 2,3,2,3,3 before the patterns repeat.
	/// </summary>
	int firstPairCounter,secondPairCounter;
	
	public void Spawn(RoadLine _roadLine)
	{
		GameObject spawnedCar = this.trafficCars.GetCar();
		if(spawnedCar != null)
		{            
			int spawnPointIndex = 0;
			switch (_roadLine)
			{
				case RoadLine.Left:
				{
					firstPairCounter++;
					if (firstPairCounter > 3)
					{
						firstPairCounter =0;
					}
					else{firstPairToggle = !firstPairToggle;}
					
					spawnPointIndex = firstPairToggle ? 0 : 1;
					break;
				}
				default:
				{
					secondPairCounter++;
					if (secondPairCounter > 4)
					{
						secondPairCounter =0;
					}
					else{secondPairToggle = !secondPairToggle;}
					
					spawnPointIndex = secondPairToggle ? 2 : 3;
					break;
				}
			}
			
			// Position is set before SetRoadLine because that call takes the car's current x as
			// its lane. spawnPoint needs at least four entries.
			spawnedCar.transform.position = this.spawnPoint[spawnPointIndex].position; 
			
			TrafficCar carTrafficScript = spawnedCar.GetComponent<TrafficCar>();
			
			// Direction 0 sends every car right and direction 2 sends every car left. Direction 1
			// puts points 0 and 1 on the left and 2 and 3 on the right, and direction 3 does the
			// reverse. Any other value leaves the car's previous road line in place.
			switch (this.gameLane)
			{
				case 0: carTrafficScript.SetRoadLine(RoadLine.Right); break;
				case 1: 
				{
					if (spawnPointIndex == 0 || spawnPointIndex == 1)
					{
						carTrafficScript.SetRoadLine(RoadLine.Left);
					}
					else
					{
						carTrafficScript.SetRoadLine(RoadLine.Right); 
					}
					break;
				}
				case 2: carTrafficScript.SetRoadLine(RoadLine.Left); break;
				case 3: 
				{
					if (spawnPointIndex == 0 || spawnPointIndex == 1)
					{
						carTrafficScript.SetRoadLine(RoadLine.Right);
					}
					else
					{
						carTrafficScript.SetRoadLine(RoadLine.Left); 
					}
					break;
				}   
			}
			
		}
	}
	
	/// <summary>
	/// Returns 1, 2, 3, 0 on successive calls and then repeats.
	/// </summary>
	int GetSpawnPoint()
	{
		this.curSpawnPoint ++;
		
		if (this.curSpawnPoint > 3)
		{
			this.curSpawnPoint =0;
		}
		
		return curSpawnPoint;
	}
	
	
}
