/*
 * Runs the garage scene. It browses a ring of car prefabs loaded from Resources, tracks which car
 * is viewed and which is selected, unlocks cars through PlayerPrefs keys, and routes button
 * presses by the current Mode. ShowCar instantiates cars lazily into the cars array together with
 * both neighbours, then pushes lock, price and tier state to GarageGUIController and the car to
 * TuningController. CamView picks a camera target that Update eases toward. Leaving saves the
 * selection and tuning config, then loads the next scene or, on first play, the tutorial.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GarageController2 : MonoBehaviour {

    // Список всех префабов машин
    public string[] carsPrefabName;
    public Podium podium;


    public Transform cam;
    public Transform[] camPoint;

    public GameObject menuGui;
    public GameObject garageGui;

    public Transform carsParent;
    /// <summary>
    /// Real car indexes, as stored in CarLocked, that GiftCar unlocks in order and
    /// CheckFor5OpenedCars counts.
    /// </summary>
    public int[] realCarIndexesForGift;



    private GarageGUIController garageGuiCtrl;
    private PlayerMoney playerMoney;

    public string nextScene;
    public string tutorialScene;

    AudioSource soundPlayer;

    private Transform tuneCam;
    private Vector3 podiumRotation;
    private bool camViewTune = false;

    private float time;

    /// <summary>
    /// Starts at the enum's zero value and decides what OnBtnPrev, OnBtnNext, OnBtnBack and
    /// OnBtnManualRotate do.
    /// </summary>
    private Mode mode;

    private Transform podiumTransform;
    private Vector3 podiumEulerAnglesV3; // Для снижения кол-ва GCAlloc

    private Vector3 camEulerAnglesV3; // Для снижения кол-ва GCAlloc

    /// <summary>
    /// Both index carsPrefabName and cars, not the real car index: curCarIndex is the car on
    /// screen, selCarIndex the chosen one.
    /// </summary>
    private int curCarIndex;
    private int selCarIndex;

    public GameObject curCar;
    /// <summary>
    /// A null slot means that prefab has not been instantiated yet.
    /// </summary>
    public GameObject[] cars;


    // Инициализация
    void Awake () {
        garageGuiCtrl = GetComponent<GarageGUIController>();
        playerMoney 	= GetComponent<PlayerMoney>();
        soundPlayer = GameObject.Find("SoundPlayer").GetComponent<AudioSource>();
        // View 2 stops the podium; this runs before Start, which is fine because podiumTransform
        // is only read in Update for views 3 and 4.
        CamView(2);
    }

	// Use this for initialization
	void Start () {
		// timeScale and AudioListener.pause are static and persist across scene loads, so both are
		// restored here.
		Time.timeScale = 1;		
		AudioListener.pause = false;

		podiumTransform = podium.transform;

		cars = new GameObject[carsPrefabName.Length];

		// Without a saved key, selCarIndex keeps its default 0 and the first prefab is shown.
		if(PlayerPrefs.HasKey("SelectedCarIndex"))
		{
			selCarIndex = PlayerPrefs.GetInt("SelectedCarIndex");
		}
		
		curCarIndex = selCarIndex;
		ShowCar();


	}

	public void OnBtnPrev()
	{
		soundPlayer.Play();
		// buyMode browses cars just like carMode, selectTuneMode steps through tunes, and every
		// other mode ignores the arrows.
		if (mode == Mode.carMode || mode == Mode.buyMode)
		{
			PrevCar();
		} else if (mode == Mode.selectTuneMode)
		{
			TuningController.Instance.PrevTune();
		}

	}
	
	public void OnBtnNext()
	{
		soundPlayer.Play();
		if (mode == Mode.carMode || mode == Mode.buyMode)
		{
			NextCar();
		} else if (mode == Mode.selectTuneMode)
		{
			TuningController.Instance.NextTune();
		}

    }

	private void PrevCar()
	{
       

        curCarIndex--;
        // Wraps around: with 4 prefabs, stepping back from 0 gives 3.
        if (curCarIndex == -1) curCarIndex = carsPrefabName.Length - 1;

        ShowCar();
    }
	
	private void NextCar()
	{
       
        curCarIndex++;
		if (curCarIndex == carsPrefabName.Length) curCarIndex = 0;

		ShowCar();
    }

	public void ShowCar()
	{
		if (curCar != null)
			DisableCar();
		

		// Reuses the cached instance if there is one; otherwise it loads Garage/ plus the prefab
		// name from Resources.
		if(!CarInstantiated(curCarIndex))
		{
			curCar = (GameObject) Instantiate(Resources.Load("Garage/"+carsPrefabName[curCarIndex]), Vector3.zero, Quaternion.identity);
			curCar.SetActive(true);
			curCar.transform.parent = carsParent;
			cars[curCarIndex] = curCar;

			CarLocked carLocked = curCar.GetComponent<CarLocked>();
			// Lowered by three quarters of the podium's world height: garageOffsetY 1 with podium
			// y 0.4 gives local y 0.7.
			curCar.transform.localPosition = new Vector3(0, carLocked.garageOffsetY - podiumTransform.position.y *0.75f, carLocked.garageOffsetZ);
			curCar.transform.localRotation = Quaternion.identity;

		}
		else
		{
			curCar = cars[curCarIndex];
			curCar.SetActive(true);
		}

		CheckCarLock();
		// Each prefab needs CarLocked and UnitsCount components for these lookups.
		TuningController.Instance.SetCurrentCar(cars[curCarIndex].transform, cars[curCarIndex].GetComponent<CarLocked>().realCarIndex);

		UnitsCount unitsCount = cars[curCarIndex].GetComponent<UnitsCount>();
		garageGuiCtrl.SetCarModePanelUnits(unitsCount.carModePanelUnits);
		garageGuiCtrl.SetTuningModePanelUnits(unitsCount.tuningModePanelUnits);


		// инстантируем следующую машинку, чтобы не было перерывов при переключении

		if(!CarInstantiated(NextCarIndex()))
		{

			// Neighbours are created inactive so the next Prev or Next only activates them. With
			// one prefab both neighbour indexes equal curCarIndex; with two they coincide, so
			// nothing is loaded twice.
			GameObject car2 = (GameObject) Instantiate(Resources.Load("Garage/"+carsPrefabName[NextCarIndex()]), Vector3.zero, Quaternion.identity);
			car2.SetActive(false);
			car2.transform.parent = carsParent;
			cars[NextCarIndex()] = car2;

			CarLocked carLocked = car2.GetComponent<CarLocked>();
			car2.transform.localPosition = new Vector3(0, carLocked.garageOffsetY- podiumTransform.position.y *.75f, carLocked.garageOffsetZ);
			car2.transform.localRotation = Quaternion.identity;

		}

		if(!CarInstantiated(PrevCarIndex()))
		{

			GameObject car2 = (GameObject) Instantiate(Resources.Load("Garage/"+carsPrefabName[PrevCarIndex()]), Vector3.zero, Quaternion.identity);
			car2.SetActive(false);
			car2.transform.parent = carsParent;
			cars[PrevCarIndex()] = car2;

			CarLocked carLocked = car2.GetComponent<CarLocked>();
			car2.transform.localPosition = new Vector3(0, carLocked.garageOffsetY - podiumTransform.position.y * .75f, carLocked.garageOffsetZ);
			car2.transform.localRotation = Quaternion.identity;

		}

	}


    void DisableCar()
	{
		curCar.SetActive(false);
		curCar = null;
	}

	bool CarInstantiated(int curCarIndex)
	{
		if(cars[curCarIndex] != null)
			return true;

		return false;
	}

	int NextCarIndex()
	{
		int index = curCarIndex + 1;
		if(index == carsPrefabName.Length)
			index = 0;

		return index;
	}

	int PrevCarIndex()
	{
		int index = curCarIndex - 1;
		if(index == -1)
			index = carsPrefabName.Length - 1;

		return index;
	}

	private void CheckCarLock()
	{
		// Unlocks the cached instance when Car<realIndex>Open holds 1; this path only ever clears
		// the lock.
		CarLocked carLocked = cars[curCarIndex].GetComponent<CarLocked>();
		if (carLocked.carLocked)
		{
			int carOpen = 0;
			int realCar = carLocked.realCarIndex;

			if (PlayerPrefs.HasKey("Car" + realCar + "Open"))
			{
				carOpen = PlayerPrefs.GetInt("Car" + realCar + "Open");

			}
			if (carOpen == 1)
			{
				carLocked.carLocked = false;
			}

		}
		bool isSelected = false;
		if (selCarIndex == curCarIndex)
		{
			isSelected = true;
		}

		// 25000 formatted as 0 000 gives 25 000, but 500 would give 0 500, hence plain ToString
		// below 1000.
		if (carLocked.carPrice >= 1000)
		{
			garageGuiCtrl.CarLocked(carLocked.carLocked, isSelected, carLocked.carPrice.ToString("0 000"), carLocked.tier.ToString());
		}
		else {
			garageGuiCtrl.CarLocked(carLocked.carLocked, isSelected, carLocked.carPrice.ToString(), carLocked.tier.ToString());
		}

	}

	/// <summary>
	/// Unlocks the first listed car whose Open key is missing or not 1 and returns true; with keys
	/// 1, 1 and absent, the third is opened. Returns false when all are open.
	/// </summary>
	public bool GiftCar()
	{
		int carOpen = 0;
		for (int i = 0; i < realCarIndexesForGift.Length; i++)
		{
			string keyCar = "Car" + realCarIndexesForGift[i] + "Open";
			if (PlayerPrefs.HasKey(keyCar))
			{
				carOpen = PlayerPrefs.GetInt(keyCar);

			} else
			{
				PlayerPrefs.SetInt(keyCar, 1);
				CheckFor5OpenedCars();
				return true;
			}
			if (carOpen != 1)
			{
				PlayerPrefs.SetInt(keyCar, 1);
				CheckFor5OpenedCars();
				return true;
			}
		}
		return false;

	}

	/// <summary>
	/// Stores the list index to restore the garage view and the real index from CarLocked;
	/// CheckCarLock then shows the selected-car panel.
	/// </summary>
	public void OnBtnSelectCar()
	{
		soundPlayer.Play();
		selCarIndex = curCarIndex;
		PlayerPrefs.SetInt("SelectedCarIndex", selCarIndex);
		PlayerPrefs.SetInt("SelectedRealCarIndex", cars[selCarIndex].GetComponent<CarLocked>().realCarIndex);
		CheckCarLock();
	}

	public void OnBtnSelectTune()
	{
		soundPlayer.Play();
		mode = Mode.selectTuneMode;
		garageGuiCtrl.SwitchMode(mode);
	}

	public void OnBtnPaintMode()
	{
		soundPlayer.Play();
		mode = Mode.paintMode;
		garageGuiCtrl.SwitchMode(mode);
	}

	public void OnBtnTuningMode()
	{
		soundPlayer.Play();
		mode = Mode.tuningMode;
		garageGuiCtrl.SwitchMode(mode);
		
	}

	public void OnBtnConfigMode()
	{
		soundPlayer.Play();
		mode = Mode.configMode;
		garageGuiCtrl.SwitchMode(mode);
	}

	public void OnBtnBack()
	{
		soundPlayer.Play();
		// Tuning config is saved on every Back, whatever the mode.
		TuningController.Instance.SaveConfig();

		switch (mode) {
			
			case Mode.carMode:
			case Mode.buyMode:

			// Browsing is discarded: the view returns to the saved selection before the menu is
			// shown.
			if (PlayerPrefs.HasKey("SelectedCarIndex"))
            {
				selCarIndex = PlayerPrefs.GetInt("SelectedCarIndex");
            }
			curCarIndex = selCarIndex;
			ShowCar();
			menuGui.SetActive (true);
			garageGui.SetActive (false);
			CamView(2);
			break;

			case Mode.tuningMode:
			case Mode.paintMode:
			case Mode.configMode:
			mode = Mode.carMode;
			garageGuiCtrl.SwitchMode(mode);
			CamView(1);
			break;

			case Mode.selectTuneMode:
			mode = Mode.tuningMode;
			garageGuiCtrl.SwitchMode(mode);
			TuningController.Instance.ResetDetail();
			break;

			case Mode.manualRotateMode:
			OnBtnManualRotate();
			break;
		}
    }


    public void MoveCam()
    {
    }

	public void OnBtnFrwd()
	{
		// A locked car is never stored; the earlier selection keys stay as they were.
		if(!cars[curCarIndex].GetComponent<CarLocked>().carLocked)
		{
			selCarIndex = curCarIndex;
			PlayerPrefs.SetInt("SelectedCarIndex", selCarIndex);
			PlayerPrefs.SetInt("SelectedRealCarIndex", cars[selCarIndex].GetComponent<CarLocked>().realCarIndex);
		}
		garageGuiCtrl.ShowLoading();
		soundPlayer.Play();
		TuningController.Instance.SaveConfig();
		// The delay gives the loading label at least one frame to appear before the scene load.
		Invoke("LoadNextLevel", 0.1f);
	}


	void LoadNextLevel()
	{
		// Only the presence of the Learned key matters, not its value.
		if(PlayerPrefs.HasKey("Learned"))
		{
			SceneManager.LoadScene(nextScene);
		}
		else
		{
			// playing first time - need to load tutorial
			PlayerPrefs.SetInt("GameMode", Constants.TUTORIAL_MODE);
			SceneManager.LoadScene(tutorialScene);
		}
	}

	public void AddPlayerMoney(int money)
	{
		playerMoney.AddPlayerMoney(money);

		if (garageGuiCtrl)
		{
			if (GetPlayerMoney() >= 1000)
			{
				garageGuiCtrl.ShowMoney(GetPlayerMoney().ToString("0 000"));
			}
			else {
				garageGuiCtrl.ShowMoney(GetPlayerMoney().ToString());
			}
		}
	}

	public int GetPlayerMoney()
	{
		return playerMoney.playerMoney;
	}


	public void OnBtnBuyCar()
	{
		soundPlayer.Play();
		// Only an affordable car opens the confirm dialog; OnBtnPlayerAcceptBuyCar subtracts the
		// price without checking again.
		if (GetPlayerMoney() >= cars[curCarIndex].GetComponent<CarLocked>().carPrice)
		{
			garageGuiCtrl.ShowDialogBuyCar();

		} else
		{
			garageGuiCtrl.ShowDialogNoMoney();
		}
	}

	public void OnBtnPlayerAcceptBuyCar()
	{
		soundPlayer.Play();
		mode = Mode.carMode;
		garageGuiCtrl.SwitchMode(mode);

        selCarIndex = curCarIndex;

        int realCarIndex = cars[curCarIndex].GetComponent<CarLocked>().realCarIndex;
        // Written before CheckCarLock so the instance's lock clears and the GUI leaves the buy
        // panel.
        PlayerPrefs.SetInt("Car" + realCarIndex + "Open", 1);

        int carPrice = cars[curCarIndex].GetComponent<CarLocked>().carPrice;
        AddPlayerMoney(-carPrice);
       CheckCarLock();

		TuningController.Instance.SetCurrentCar(cars[curCarIndex].transform, cars[curCarIndex].GetComponent<CarLocked>().realCarIndex);
     
        PlayerPrefs.SetInt("SelectedCarIndex", selCarIndex);
        PlayerPrefs.SetInt("SelectedRealCarIndex", cars[selCarIndex].GetComponent<CarLocked>().realCarIndex);
        CheckFor5OpenedCars();
    }
    /// <summary>
    /// Counts only listed cars whose Open key is 1; five or more reports progress 3 when a Social2
    /// instance exists.
    /// </summary>
    void CheckFor5OpenedCars()
	{
		int openedCars = 0;
		for (int i = 0; i < realCarIndexesForGift.Length; i++)
		{
			string keyCar = "Car" + realCarIndexesForGift[i] + "Open";
			int carOpen = 0;
			if (PlayerPrefs.HasKey(keyCar))
			{
				carOpen = PlayerPrefs.GetInt(keyCar);

			}
			if (carOpen == 1)
			{
				openedCars++;
			}
		}
		if (openedCars >= 5 && Social2.Instance)
        {
			Social2.Instance.ReportProgress(3);
        }
	}


	void Update()
	{

		// Stays true after each CamView until CamViewTuneDisable clears it, so easing runs every
		// frame.
		if(camViewTune)
		{
			// Only the targets of views 3 and 4 turn the podium; x and z of the cached vector are
			// never set, so they stay 0.
			if(tuneCam == camPoint[2] || tuneCam == camPoint[3])
			{
				podiumEulerAnglesV3.y = Mathf.LerpAngle(podiumTransform.eulerAngles.y, podiumRotation.y, Time.deltaTime * 2f);
				podiumTransform.eulerAngles = podiumEulerAnglesV3;
			}

			// At 60 fps the position closes about 8% of the remaining gap per frame, and the
			// angles below about 3%.
			cam.position = Vector3.Lerp(cam.position, tuneCam.position, Time.deltaTime * 5f);


			// camera frame rotation
			Vector3 cameraEulerAngles = cam.eulerAngles;
			Vector3 tuneCamEulerAngles = tuneCam.eulerAngles;

			// LerpAngle takes the short way round 360 degrees; z is never set, so camera roll is
			// held at 0.
			camEulerAnglesV3.x = Mathf.LerpAngle(cameraEulerAngles.x, tuneCamEulerAngles.x, Time.deltaTime * 2f);
			camEulerAnglesV3.y = Mathf.LerpAngle(cameraEulerAngles.y, tuneCamEulerAngles.y, Time.deltaTime * 2f);

			cam.eulerAngles = camEulerAnglesV3;

		}

	}

	public void OnBtnFreeMoney()
	{
		soundPlayer.Play();
        if (AdsManager.Instance)
        {
			AdsManager.Instance.ShowAdsReward();

		}
    }

    public void FreeCoinsReward()
    {
        AddPlayerMoney(500);
    }


	// Show another views

	public void CamView(int num)
	{

		// View n targets camPoint[n-1]. View 1 spins the podium at speed 15 and the others stop
		// it; views 3 to 5 set a podium angle of 30 or 85. Any other number keeps the old target
		// but still turns easing on.
		switch (num)
		{
			case 1:
			podium.speed = 15;
			tuneCam = camPoint[num-1];

			break;
			case 2:
			podium.speed = 0;
			tuneCam = camPoint[num-1];
			break;
			case 3:
			podium.speed = 0;
			podiumRotation = new Vector3(0, 30, 0);
			tuneCam = camPoint[num-1];
			break;
			case 4:
			podium.speed = 0;
			podiumRotation = new Vector3(0, 85, 0);
			tuneCam = camPoint[num-1];
			break;
			case 5:
			podium.speed = 0;
			podiumRotation = new Vector3(0, 85, 0);
			tuneCam = camPoint[num-1];
			break;
		}
		camViewTune = true;
	}

	public void OnBtnManualRotate()
	{
		if(mode != Mode.manualRotateMode)
		{
			mode = Mode.manualRotateMode;
			garageGuiCtrl.SwitchMode(mode);
			CamView(5);
            podium.manualRotation = true;

            // After two seconds easing stops, so the camera stays put while the podium is dragged.
            Invoke("CamViewTuneDisable", 2f);        
		}
		else
		{
			if (curCar.GetComponent<CarLocked>().carLocked)
				mode = Mode.buyMode;
			else
				mode = Mode.carMode;

			garageGuiCtrl.SwitchMode(mode);
			podium.manualRotation = false;
			// Cancelling keeps the pending call from switching off the easing that CamView(1)
			// turns on below.
			CancelInvoke("CamViewTuneDisable");
            CamView(1);
		}
	}

	void CamViewTuneDisable()
	{
		camViewTune = false;
	}

}
