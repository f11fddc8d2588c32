using UnityEngine;

/// <summary>
/// The player's car in the race: drives from the InputController on MAIN with the stats of its
/// Upgrades, and crashes on hitting traffic unless it has a bonus life left to spend.
/// </summary>
public class PlayerCar : MonoBehaviour {

	public int carPrice;
	public bool crashed;
	// Truck and Tank cars start with one; each tank-mode supply adds one.
	public int bonusLife;
	// Half the road's width; the car is kept between -maxPositionX and maxPositionX.
	public float maxPositionX = 7f;

	private Upgrades upgrades;
	private InputController inputCtrl;
	private GameController2 gameCtrl;
	private Transform myTransform;
	private float speed;
	private float totalDistance;

	void Start() {
		myTransform = transform;
		GameObject mainObj = GameObject.FindGameObjectWithTag("MAIN");
		inputCtrl = mainObj.GetComponent<InputController>();
		gameCtrl = mainObj.GetComponent<GameController2>();
	}

	public void SetUpgrades(Upgrades _upgrades) {
		upgrades = _upgrades;
		speed = upgrades.veryLowSpeed;
	}

	/// <summary>
	/// Speed is in km/h. The top speed is twice the speed stat; throttle gains speedUp * 10 km/h a
	/// second, and with no pedal the car eases back to veryLowSpeed. The brake takes the braking stat
	/// in km/h a second, and steering moves the car sideways at a tenth of the handling stat in m/s.
	/// </summary>
	void Update() {
		if (crashed || upgrades == null) return;
		Vector3 ctrls = inputCtrl.CtrlsValues();
		float topSpeed = upgrades.curSpeed * 2f;
		float speedStep = upgrades.speedUp * 10f * Time.deltaTime;

		if (ctrls.z < 0) {
			speed = Mathf.Max(0f, speed + ctrls.z * upgrades.curBraking * Time.deltaTime);
		} else if (ctrls.y > 0) {
			speed = Mathf.Min(topSpeed, speed + speedStep * ctrls.y);
		} else if (speed > upgrades.veryLowSpeed) {
			speed = Mathf.Max(upgrades.veryLowSpeed, speed - speedStep);
		} else {
			speed = Mathf.Min(upgrades.veryLowSpeed, speed + speedStep);
		}

		float distance = speed / 3.6f * Time.deltaTime;
		totalDistance += distance;
		Vector3 pos = myTransform.position;
		pos.z += distance;
		pos.x = Mathf.Clamp(pos.x + ctrls.x * upgrades.curHandling * 0.1f * Time.deltaTime, -maxPositionX, maxPositionX);
		myTransform.position = pos;
	}

	public float GetCurrentSpeed() {
		return speed;
	}

	public float GetPositionX() {
		return myTransform.position.x;
	}

	public float GetTotalDistance() {
		return totalDistance;
	}

	void OnCollisionEnter(Collision other) {
		TrafficCar trafficCar = other.gameObject.GetComponent<TrafficCar>();
		if (crashed || trafficCar == null) return;

		if (bonusLife > 0) {
			bonusLife--;
			trafficCar.DisableCar();
			Scores.Instance.SendMessage("CalcDestroyedTraffic");
		} else {
			crashed = true;
			speed = 0;
			gameCtrl.PlayerCrashed();
		}
	}
}
