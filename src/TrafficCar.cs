/*
 * A pooled traffic car that drives along z in a fixed lane. SetRoadLine fixes its heading and x,
 * Update moves it by its speed, and LateUpdate restores rotation and x every frame so nothing that
 * moves it between frames keeps it out of its lane. DisableCar and EnableCar switch the component,
 * colliders and children together, and the pools treat a disabled component as a free car.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrafficCar : MonoBehaviour
{
	public Color[] color;
	public Transform[] colorableParts;
	public bool changeColor = true;
	public GameObject lights;
	public GameObject shadow;
	public float speed;
	public RoadLine roadLine;
	
	public GameObject[] wheels;
	public Vector3 wheelDirection;
	
	Transform myTransform;
	Quaternion initRotation;
	float posX;
	public Vector3 offset;
	/// <summary>
	/// Children are cached in Awake so DisableCar can hide them while the root object stays active.
	/// </summary>
	List<GameObject> childs = new List<GameObject>();
	float initSpeed;
	bool braking;
	bool stoped;
	bool overtaked;
	[HideInInspector]
	public bool overdrawed;
	BoxCollider[] boxcol;
	
	public float direction;
	
	Transform[] wheelsTransform;
	
	int gameMode;
	
	void Awake()
	{
		// Each car gets its own base speed once; speed 10 gives a value between 9 and 13. OnEnable
		// restores this value on every reuse.
		this.initSpeed = Random.Range(this.speed - 1, this.speed + 3);
		
		this.myTransform = this.transform;
		
		this.initRotation = this.myTransform.rotation;
		
		this.boxcol = this.GetComponents<BoxCollider>();
		
		foreach (Transform child in this.myTransform)
		{
			this.childs.Add(child.gameObject);
		}
		
		this.wheelsTransform = new Transform[this.wheels.Length];
		for (int i = 0; i < this.wheels.Length; i++)
		{
			this.wheelsTransform[i] = this.wheels[i].transform;
		}
	}
	
	void Start()
	{
		this.gameMode = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController2>().CurGameMode;
	}
	
	void OnEnable()
	{
		if (changeColor)
		{
			// Picks one random color and writes it to "_MainColor" on each part that has a
			// Renderer. Reading .material gives that renderer its own material instance.
			Color randomColor = color[Random.Range(0, color.Length)];
			foreach (Transform part in colorableParts)
			{
				Renderer renderer = null;
				try
				{
					renderer = part.GetComponent<Renderer>();
				}
				catch{}
				if (renderer != null)
				{
					renderer.material.SetColor("_MainColor", randomColor);
				}
			}
		}
		
		// OnEnable runs whenever EnableCar sets enabled to true, so these flags and the speed
		// reset for each reuse.
		this.braking = false;
		this.overtaked = false;
		this.overdrawed = false;
		this.speed = this.initSpeed;
	}
	
	void Update()
	{
		if (!this.stoped)
		{
			if (this.braking)
			{
				// Braking removes 10 units of speed per second.
				this.speed -= Time.deltaTime * 10;
			}
			
			float velocity = Time.deltaTime * this.speed;
			
			Vector3 newPosition = this.myTransform.position;
			
			// Lerp from z to z+direction by velocity moves the car direction*velocity while
			// velocity is between 0 and 1; at speed 12 and 60 fps that is 0.2 units per frame.
			// Lerp clamps t, so the step is at most 1 unit per frame, and a speed braked below
			// zero leaves the car still.
			newPosition.z = Mathf.Lerp(newPosition.z, newPosition.z + direction, velocity);
			
			this.myTransform.position = newPosition;
			
			foreach (Transform wheel in wheelsTransform)
			{
				// Wheels turn 100 degrees per unit of velocity around wheelDirection.
				wheel.Rotate(this.wheelDirection, velocity * 100);
			}
			
		}
	}
	
	void LateUpdate()
	{
		// A car that falls below y = -2 goes back to the pool.
		if (this.myTransform.position.y < -2)
		{
			this.DisableCar();
		}
		
		if (this.myTransform.rotation != this.initRotation)
		{
			this.myTransform.rotation = initRotation;
		}
		
		// Keeps x at the lane recorded by SetRoadLine.
		if (this.myTransform.position.x != this.posX)
		{
			Vector3 pos = this.myTransform.position;
			pos.x = this.posX;
			this.myTransform.position = pos;
		}
		
	}
	
	/// <summary>
	/// The right lane faces 180° and moves toward +z; the left lane faces 0° and moves toward -z.
	/// The car's current x becomes its lane, so the car must already be at its spawn point when
	/// this is called.
	/// </summary>
	public void SetRoadLine(RoadLine _roadLine)
	{
		roadLine = _roadLine;
		
		if(roadLine == RoadLine.Right)
		{
			initRotation = Quaternion.Euler(0, 180, 0);
				direction = 1;
		}
		else if(roadLine == RoadLine.Left)
		{
			initRotation = Quaternion.Euler(0, 0, 0);
			direction = -1;
		}
		
	    this.myTransform.rotation = this.initRotation;
		posX = myTransform.position.x;
	}
	
	/// <summary>
	/// Sets the speed and, outside night mode, flashes the lights for one second if a lights object
	/// exists.
	/// </summary>
	void SetSpeed(float _speed)
	{
		speed = _speed;
		if (lights && gameMode != Constants.NIGHT_MODE)
			StartCoroutine("LightsOn");
	}
	
	IEnumerator LightsOn()
	{
		lights.SetActive(true);
		
		yield return new WaitForSeconds(1);
		
		lights.SetActive(false);
	}
	
	private void OnCollisionEnter(Collision other)
	{    
		GameObject otherCar = other.gameObject;
		// Whichever car of a colliding pair handles the event first flags itself and leaves the
		// road; the other car then sees that flag and stays.
		if (otherCar.tag == "TrafficCar")
		if (!otherCar.GetComponent<TrafficCar>().overdrawed)
		{
			this.overdrawed = true;
			this.DisableCar();
		}
		
		
	}
	
	private void OnTriggerExit(Collider other)
	{
		// The first time the player leaves this car's trigger after a reuse, Scores receives one
		// CloseOvertake message.
		if (!overtaked && other.gameObject.tag == "Player")
		{
			overtaked =true;
			Scores.Instance.SendMessage("CloseOvertake");
		}
	}
	
	public void DisableCar()
	{    
		// A disabled component is the free marker that TrafficCars.GetCar and TrafficSpawner
		// check. The body becomes kinematic so physics stops moving it.
		this.enabled = false;
		this.GetComponent<Rigidbody>().isKinematic = true;
		foreach (BoxCollider collider in boxcol)
		{
			collider.enabled = false;
		}
		foreach (GameObject child in childs)
		{
			child.SetActive(false);
		}
	}
	
	public void EnableCar()
	{
		this.GetComponent<Rigidbody>().isKinematic = false;
		this.enabled = true;
		foreach (BoxCollider collider in boxcol)
		{
			collider.enabled = true;
		}
		foreach (GameObject child in childs)
		{
			child.SetActive(true);
		}
	}
}
