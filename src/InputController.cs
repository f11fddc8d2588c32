/*
 * Holds control flags set from outside and turns them into steer, accelerate and brake values.
 * Input type 0 steers by device tilt, and type 1 steers by the left and right flags. Once a
 * tutorial is attached, pressing or steering also notifies it.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
		
	int inputType;
	bool accelerate, brake, leftSteer, rightSteer;
	float brakeValue, steerValue, accelValue;
		
	// Tutorial Mode
	bool tutorialMode;
	Tutorial tutorial;
		
	Vector3 ctrlsVector3;
		
	public int InputType { set { inputType = value; } }
	public bool Accelerate {	
		set { 
			accelerate = value;
			if(tutorialMode) tutorial.AccelPressed();
		}
	}
	public bool Brake { 
		set { 
			brake = value;
			if(tutorialMode) tutorial.BrakePressed();
		}
	}
	public bool LeftSteer { set{ leftSteer = value; } }
	public bool RightSteer { set { rightSteer = value; } }

	public float SteerValue {
		get { 
			if(inputType == 0)
			{	
				// Tilt is doubled, so x = 0.3 gives 0.6. Doubled values under 0.07 in magnitude
				// count as zero, so slight tilts don't steer.
				steerValue = Input.acceleration.x *2;
				if(Mathf.Abs(steerValue) < 0.07f) steerValue = 0;
			}
			else if(inputType == 1)
			{
				// Left wins when both flags are set. For any other input type, the previous
				// steerValue is returned unchanged.
				if(leftSteer)
					steerValue = -1.0f;
				else if(rightSteer)
					steerValue = 1.0f;
				else
					steerValue = 0;
			}
				
			if(tutorialMode && Mathf.Abs(steerValue) > 0) tutorial.SteerRotate();
				
			return steerValue;
		}
	}
	public float BrakeValue {
		get { 
			if(brake)
				brakeValue = -1;
			else
				brakeValue = 0;
			
			brakeValue = Mathf.Clamp(brakeValue,-1.0f,0.0f);
			return brakeValue;
		}
	}
	public float AccelValue {
		get { 
			if(accelerate)
				accelValue = 1;
			else
				accelValue = 0;
			
			accelValue = Mathf.Clamp01(accelValue); 
			return accelValue;
		}
	}
		
	public void SetTutorialLvl(Tutorial _tutorial)
	{
		tutorialMode = true;
		tutorial = _tutorial;
	}
		
	/// <summary>
	/// Packs steering into x, acceleration (0 or 1) into y and brake (0 or -1) into z.
	/// </summary>
	public Vector3 CtrlsValues()
	{
		ctrlsVector3.x = SteerValue;
		ctrlsVector3.y = AccelValue;
		ctrlsVector3.z = BrakeValue;
		return ctrlsVector3;
	}
}
