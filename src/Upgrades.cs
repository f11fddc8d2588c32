/*
 * Holds a car's speed, handling and braking ratings on a 0 to 100 scale and raises them in fixed
 * steps up to a cap. LoadConfig must run first: it sets isGarage, fetches UpgradesXml from
 * TuningController.Instance, and then loads each saved rating by carIndex. In the garage each
 * change also pushes max, current and next values to GarageGUIController. In a race the GUI calls
 * are skipped.
 */
using UnityEngine;

public class Upgrades : MonoBehaviour{
	public string carId;
	public int carIndex;
	[Range(0,100)] public int veryLowSpeed = 0;
	[Range(0,10)] public float speedUp = 0f;

	[Range(0,100)] public int curSpeed;
	[Range(0,100)] public int curHandling;
	[Range(0,100)] public int curBraking;

	[Range(0,100)] public int minSpeed;
	[Range(0,100)] public int minHandling;
	[Range(0,100)] public int minBraking;

	[Range(0,100)] public int maxSpeed;
	[Range(0,100)] public int maxHandling;
	[Range(0,100)] public int maxBraking;

	[Range(0,10)] public int upgradeSpeedValue;
	[Range(0,10)] public int upgradeHandlingValue;
	[Range(0,10)] public int upgradeBrakingValue;
	
	public int priceSpeed;
	public int priceHandling;
	public int priceBraking;
	
	private bool isGarage;
	private GarageGUIController garageGuiCtrl;
	private UpgradesXml upgradesXml;

	public void LoadConfig(bool _isGarage){
		isGarage = _isGarage;
		GameObject mainObj = GameObject.FindGameObjectWithTag("MAIN");
		// In a race garageGuiCtrl stays null, and the isGarage checks in the SetGui methods keep
		// it from being used.
		if(isGarage){
			garageGuiCtrl = mainObj.GetComponent<GarageGUIController>();
			upgradesXml = TuningController.Instance.GetComponent<UpgradesXml>();
		}else{
			upgradesXml = TuningController.Instance.GetComponent<UpgradesXml>();
		}
		
		LoadSpeed();
		LoadHandling();
		LoadBraking();
	}
	
	private void LoadSpeed(){
		curSpeed = upgradesXml.LoadAcceleration(carIndex);
		// A stored 0, or a value outside the min to max range, is treated as unset: with min 20
		// and max 80, a stored 0 or 90 becomes 20 and is saved back.
		if(curSpeed == 0  ||  curSpeed > maxSpeed  ||  curSpeed < minSpeed){
			curSpeed = minSpeed;
			upgradesXml.SaveAcceleration(carIndex, curSpeed);
		}
		SetGuiSpeed();
	}

	private void LoadHandling(){
		curHandling = upgradesXml.LoadHandling(carIndex);
		if(curHandling == 0  ||  curHandling > maxHandling  ||  curHandling < minHandling){
			curHandling = minHandling;
			upgradesXml.SaveHandling(carIndex, curHandling);
		}
		SetGuiHandling();
	}

	private void LoadBraking(){
		curBraking = upgradesXml.LoadBraking(carIndex);
		if(curBraking == 0  ||  curBraking > maxBraking  ||  curBraking < minBraking){
			curBraking = minBraking;
			upgradesXml.SaveBraking(carIndex, curBraking);
		}
		SetGuiBraking();
	}
	
	public int UpgradeAcceleration(){
		// Capped at max, so 95 + 10 with a max of 100 gives 100.
		curSpeed = Mathf.Min(curSpeed + upgradeSpeedValue, maxSpeed);
		SetGuiSpeed();
		return curSpeed;
	}
	
	public int UpgradeHandling(){
		curHandling = Mathf.Min(curHandling + upgradeHandlingValue, maxHandling);
		SetGuiHandling();
		return curHandling;
	}
	
	public int UpgradeBraking(){
		curBraking = Mathf.Min(curBraking + upgradeBrakingValue, maxBraking);
		SetGuiBraking();
		return curBraking;
	}

	/// <summary>
	/// True while below the cap; the garage hides its buy button once this is false.
	/// </summary>
	public bool CanUpgradeAcceleration(){
		bool can = false;
		if(curSpeed < maxSpeed){
			can = true;
		}
		return can;
	}

	public bool CanUpgradeHandling(){
		bool can = false;
		if(curHandling < maxHandling){
			can = true;
		}
		return can;
	}

	public bool CanUpgradeBraking(){
		bool can = false;
		if(curBraking < maxBraking){
			can = true;
		}
		return can;
	}

	/// <summary>
	/// The next-value bar shows current plus one step, without the cap used in UpgradeBraking, so
	/// 95 plus 10 shows 105; at the cap it shows 0.
	/// </summary>
	private void SetGuiBraking(){
		if(isGarage){
			garageGuiCtrl.SetMaxBraking(maxBraking);
			garageGuiCtrl.SetCurBraking(curBraking);
			if(CanUpgradeBraking()){
				garageGuiCtrl.SetNxtBraking((curBraking + upgradeBrakingValue));
			}else{
				garageGuiCtrl.SetNxtBraking(0);
			}
		}
	}

	private void SetGuiHandling(){
		if(isGarage){
			garageGuiCtrl.SetMaxHandling(maxHandling);
			garageGuiCtrl.SetCurHandling(curHandling);
			if(CanUpgradeHandling()){
				garageGuiCtrl.SetNxtHandling((curHandling + upgradeHandlingValue));
			}else{
				garageGuiCtrl.SetNxtHandling(0);
			}
		}
	}

	private void SetGuiSpeed(){
		if(isGarage){
			garageGuiCtrl.SetMaxAcceleration(maxSpeed);
			garageGuiCtrl.SetCurAcceleration(curSpeed);
			if(CanUpgradeAcceleration()){
				garageGuiCtrl.SetNxtAcceleration((curSpeed + upgradeSpeedValue));
			}else{
				garageGuiCtrl.SetNxtAcceleration(0);
			}
		}
	}
}
