/*
 * Moves a car body and its wheels to one of several preset ride heights. Init records baseline
 * local Y values once and derives one target per height entry; SetHeightIndex then writes the
 * chosen targets, so Init must run first.
 */
using UnityEngine;

public class LowRider : MonoBehaviour {
	public float[] height;
	public float scale = 1.18f;
	public GameObject car;
	public GameObject[] stockWheels;
	public GameObject[] wheelAttachPoints;

	private float[] carHeight;
	private float[] wheelsHeight;
	private float[] pointsHeight;

	private bool initialized = false;
	
	/// <summary>
	/// Runs once; wheels and points rise by scale times height from the first one's Y, and the car
	/// drops by height: wheel 0.3, scale 1.18, height 0.1 gives 0.418, and car 1.0 gives 0.9.
	/// </summary>
	public void Init(){
		if(car != null  &&  !initialized){
			if(stockWheels.Length > 0){
				wheelsHeight = new float[height.Length];
				for(int i=0; i<wheelsHeight.Length; i++){
					wheelsHeight[i] = stockWheels[0].transform.localPosition.y + scale * height[i];
				}
			}

			if(wheelAttachPoints.Length > 0){
				pointsHeight = new float[height.Length];
				for(int i=0; i<pointsHeight.Length; i++){
					pointsHeight[i] = wheelAttachPoints[0].transform.localPosition.y + scale * height[i];
				}
			}

			carHeight = new float[height.Length];
			for(int i=0; i<carHeight.Length; i++){
				carHeight[i] = car.transform.localPosition.y - height[i];
			}

			initialized = true;
		}
	}
	
	public void SetHeightIndex(int curHeightIndex){
	
		if(car != null){
			// An index past the last height falls back to 0.
			if(curHeightIndex >= height.Length){
				curHeightIndex = 0;
			}
			
			foreach(GameObject wheel in stockWheels){
				Vector3 pos = wheel.transform.localPosition;
				pos.y = wheelsHeight[curHeightIndex];
				wheel.transform.localPosition = pos;
			}
			
			foreach(GameObject wheel in wheelAttachPoints){
				Vector3 pos = wheel.transform.localPosition;
				pos.y = pointsHeight[curHeightIndex];
				wheel.transform.localPosition = pos;
			}
			
			Vector3 posCar = car.transform.localPosition;
			posCar.y = carHeight[curHeightIndex];
			car.transform.localPosition = posCar;
		}
	}
}
