/*
 * Hands out traffic spawn positions on the left and right sides. At Start, each active child
 * SpawnPoint is sorted into a part-0 or part-1 list. GetRandomPosition picks a random point from
 * the side's current list. If the point is clear and unused, it marks the point used and switches
 * that side to the other part's list, so successful spawns alternate between parts. The position
 * (0,0,-100) means no spawn was found.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawners : MonoBehaviour {
	public Transform leftSide;
	public Transform rightSide;
	public List<Transform> leftSideSpawnPoints0=new List<Transform>();
	public List<Transform> rightSideSpawnPoints0=new List<Transform>();

	public List<Transform> leftSideSpawnPoints1=new List<Transform>();
	public List<Transform> rightSideSpawnPoints1=new List<Transform>();
	private List<Transform> leftSideSpawnPoints;
	private List<Transform> rightSideSpawnPoints;	

	// Use this for initialization
	void Start () {
		// Active children are appended to the public lists, after any entries already set on them.
		foreach (Transform side in leftSide) {
			if(side.gameObject.activeSelf){
				SpawnPoint sp=side.gameObject.GetComponent<SpawnPoint>();
				if(sp.part==0)	leftSideSpawnPoints0.Add(side);
				else if(sp.part==1) leftSideSpawnPoints1.Add(side);
			}
		}
		foreach (Transform side in rightSide) {
			if(side.gameObject.activeSelf){
				SpawnPoint sp=side.gameObject.GetComponent<SpawnPoint>();
				if(sp.part==0)				rightSideSpawnPoints0.Add(side);
				else if(sp.part==1)				rightSideSpawnPoints1.Add(side);
			}
		}
	}
	public Vector3 GetRandomPosition(RoadLine roadLine){
		Vector3 randomPos=new Vector3(0f,0f,-100f);
		if(roadLine==RoadLine.Left){
			// The first call on a side starts from the part-0 list.
			if(leftSideSpawnPoints==null)	leftSideSpawnPoints=leftSideSpawnPoints0;
			randomPos=GetLeftSideSpawnPointPos();
			// A failed pick is retried once, and the result can still be the no-spawn position.
			if(randomPos==new Vector3(0f,0f,-100f)) 	randomPos=GetLeftSideSpawnPointPos();	
		}else if(roadLine==RoadLine.Right){
			if(rightSideSpawnPoints==null)	rightSideSpawnPoints=rightSideSpawnPoints0;
			randomPos=GetRightSideSpawnPointPos();
			if(randomPos==new Vector3(0f,0f,-100f)) 	randomPos=GetRightSideSpawnPointPos();
			
		}
		return randomPos;
	}
	private Vector3 GetLeftSideSpawnPointPos(){
		Vector3 returnPos=new Vector3(0f,0f,-100f);
		// Random.Range with int arguments excludes the maximum, so the index falls in 0..Count-1.
		// An empty list gives index 0, and indexing it throws.
		Transform _spawnPoint= leftSideSpawnPoints[Random.Range(0 , leftSideSpawnPoints.Count)];
		
		SpawnPoint _sp=_spawnPoint.GetComponent<SpawnPoint>();
		if(_sp.clear && !_sp.used){
			returnPos=_spawnPoint.position;
			_sp.used=true;
			
			// Only a successful pick switches the part, so a failed pick leaves the same list for
			// the next try.
			if(leftSideSpawnPoints==leftSideSpawnPoints1)	leftSideSpawnPoints=leftSideSpawnPoints0;			
			else if(leftSideSpawnPoints==leftSideSpawnPoints0)	leftSideSpawnPoints=leftSideSpawnPoints1;			
		}
		
		return returnPos;
		
	}
	private Vector3 GetRightSideSpawnPointPos(){
		Vector3 returnPos=new Vector3(0f,0f,-100f);
		
		Transform _spawnPoint= rightSideSpawnPoints[Random.Range(0 , rightSideSpawnPoints.Count)];
		
		SpawnPoint _sp=_spawnPoint.GetComponent<SpawnPoint>();
		
		if(_sp.clear && !_sp.used){
			returnPos=_spawnPoint.position;
			_sp.used=true;
			
			if(rightSideSpawnPoints==rightSideSpawnPoints1)	rightSideSpawnPoints=rightSideSpawnPoints0;			
			else if(rightSideSpawnPoints==rightSideSpawnPoints0)	rightSideSpawnPoints=rightSideSpawnPoints1;			
		}
		
		return returnPos;			
	}
	
	public void ResetClearing() {
		foreach(Transform _sp in leftSideSpawnPoints0){
			_sp.GetComponent<SpawnPoint>().ResetClear();
		}
		foreach(Transform _sp in leftSideSpawnPoints1){
			_sp.GetComponent<SpawnPoint>().ResetClear();
		}
		foreach(Transform _sp in rightSideSpawnPoints0){
			_sp.GetComponent<SpawnPoint>().ResetClear();
		}
		foreach(Transform _sp in rightSideSpawnPoints1){
			_sp.GetComponent<SpawnPoint>().ResetClear();
		}
	}
	public void EnableSpawners(bool enable){
		// Iterates every child, active or not, and each one needs a BoxCollider.
		foreach (Transform side in leftSide) {
			side.GetComponent<BoxCollider>().enabled=enable;
		}
		foreach (Transform side in rightSide) {
			side.GetComponent<BoxCollider>().enabled=enable;
		}
	}
}
