/*
 * Counts down from delay each frame, showing red in the first half and blue in the second, then
 * restarts.
 */
using UnityEngine;

public class police_lights : MonoBehaviour {

	public float delay;
	public GameObject blueLight;
	public GameObject redLight;
	
	private float time;
	
	void Update()
	{
	
		time-=Time.deltaTime;
		
		if(time<0)
		{
			time=delay;
		}
		else
		{
			if(time<delay/2)
			{
				blueLight.SetActive(true);
				redLight.SetActive(false);
			}
			else
			{
				blueLight.SetActive(false);
				redLight.SetActive(true);
			}
		}
	
	
	}

}
