/*
 * Runs the garage scene. Car objects are shown one at a time, browsed with prev and next, bought
 * or selected, and passed to TuningController for tuning. The current mode decides what the prev,
 * next and back buttons do, and GarageGUIController is told of every mode change. Unlock state is
 * kept in PlayerPrefs under "Car<realCarIndex>Open", and the chosen car under "SelectedCarIndex"
 * and "SelectedRealCarIndex"; the gift, purchase and achievement checks read these back. Update
 * eases the camera toward the target set by CamView and also runs a five-second ad timer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GarageController : MonoBehaviour {
    

    
    /// <summary>
    /// Every entry needs CarLocked and UnitsCount components, because ShowCar and CheckCarLock
    /// fetch them without null checks.
    /// </summary>
    public GameObject[] cars;
    
    public string[] carPrefabName;
    
    public string prevScene;
    public string nextScene;
    
    public string tutorialScene;
    
    public Transform cam;
    
    public Transform camPoint1;
    public Transform camPoint2;
    public Transform camPoint3;
    public Transform camPoint4;
    public Transform camPoint5;
    
    public GameObject menuGui;
    public GameObject garageGui;
    public GameObject podium;
    
    public MenuController menuController;
    
    
    Mode mode;

    /// <summary>
    /// curCarIndex is the car on display and selCarIndex is the one saved as the player's choice;
    /// the two differ while the player browses.
    /// </summary>
    int curCarIndex;
    int selCarIndex;
    
    public AudioSource soundPlayer;
    
    
    GarageGUIController garageGuiCtrl;
    public TuningController tuningCtrl;
    PlayerMoney playerMoney;
    
    [HideInInspector]
    public bool moveCamToFirstPosition;
    
    void Awake()
    {
        // GarageGUIController and PlayerMoney must be on this same GameObject. A "SoundPlayer"
        // object must exist in the scene, or GetComponent is called on a null Find result and
        // throws.
        this.garageGuiCtrl = this.GetComponent<GarageGUIController>();
        this.playerMoney = this.GetComponent<PlayerMoney>();
        this.soundPlayer = GameObject.Find("SoundPlayer").GetComponent<AudioSource>();
    }
    
    void Start()
    {
        // Time scale and audio pause persist across scene loads, so they are reset here in case
        // the previous scene left them changed.
        Time.timeScale = 1;
        AudioListener.pause = false;
        
        // With no saved choice, selCarIndex stays 0 and the first car in the array is shown.
        if (PlayerPrefs.HasKey("SelectedCarIndex"))
        {
            this.selCarIndex = PlayerPrefs.GetInt("SelectedCarIndex");
        }
        
        this.curCarIndex = this.selCarIndex;
        
        this.ShowCar();
        
        
        
        this.mode = Mode.carMode;
        this.garageGuiCtrl.SwitchMode(this.mode);
        
        
        // The "0 000" custom format puts a space before the last three digits, so 15000 gives "15
        // 000". Below 1000 it would pad with a zero (999 gives "0 999"), so smaller sums use plain
        // ToString.
        if (this.playerMoney.playerMoney >= 1000)
        {
            this.garageGuiCtrl.ShowMoney(this.playerMoney.playerMoney.ToString("0 000"));
        }
        else this.garageGuiCtrl.ShowMoney(this.playerMoney.playerMoney.ToString());
        
			// Snaps the camera to point 2 at once; Update eases toward a point only after CamView
			// has set camViewTune.
			cam.position = camPoint2.position;
		
    }
    
   
    
    #region Menu actions
    /// <summary>
    /// Prev and next browse cars in carMode and tuning parts in selectTuneMode; in any other mode
    /// only the click sound plays.
    /// </summary>
    public void OnBtnPrev()
    {
        this.soundPlayer.Play();
        if (this.mode == Mode.carMode)
        {
            this.PrevCar();
        }
        else if (this.mode == Mode.selectTuneMode)
        {
            this.tuningCtrl.PrevTune();
        }
    }
    
    public void OnBtnNext()
    {
        this.soundPlayer.Play();  
		if (this.mode == Mode.carMode)
        {
            this.NextCar();
        }
        else if (this.mode == Mode.selectTuneMode)
        {
            this.tuningCtrl.NextTune();
        }   
    }
    
    #endregion
    
    void PrevCar()
    {
        // Wraps around: with 4 cars, going back from index 0 lands on 3.
        this.curCarIndex --;
        if (this.curCarIndex == -1)
        {
            this.curCarIndex = this.cars.Length - 1;
        }

        this.ShowCar();
    }
    
    void NextCar()
    {
        // Stepping forward past the last index returns to 0.
        this.curCarIndex ++;
        if (this.curCarIndex == this.cars.Length)
        {
            this.curCarIndex = 0;
        }

        this.ShowCar();
    }
    
    
    /// <summary>
    /// Hides every car and then shows only the current one. It then refreshes the lock and price
    /// UI, points TuningController at this car's transform and real index, and loads the car's
    /// panel unit settings into the GUI.
    /// </summary>
    public void ShowCar()
    {
        foreach (GameObject car in cars)
        {
            car.SetActive(false);
        }
        
        this.cars[this.curCarIndex].SetActive(true);
        
        this.CheckCarLock();
        
		this.tuningCtrl.SetCurrentCar(this.cars[curCarIndex].transform, this.cars[curCarIndex].GetComponent<CarLocked>().realCarIndex);
		
		UnitsCount newUnitsCount = this.cars[this.curCarIndex].GetComponent<UnitsCount>();
		
		this.garageGuiCtrl.SetCarModePanelUnits(newUnitsCount.carModePanelUnits);
		this.garageGuiCtrl.SetTuningModePanelUnits(newUnitsCount.tuningModePanelUnits);

    }
    
    /// <summary>
    /// Syncs a locked car's flag with PlayerPrefs, then sends lock state, selection, price and tier
    /// to the GUI.
    /// </summary>
    void CheckCarLock()
    {
        CarLocked carLockScript = this.cars[this.curCarIndex].GetComponent<CarLocked>();
        
        // A stored 1 clears the component's flag for the rest of the scene, and nothing here sets
        // it back to true. A car that is configured as unlocked skips the lookup.
        if (carLockScript.carLocked)
        {
            int curOpened = 0;
			
            int realCarIndex = carLockScript.realCarIndex;
			string key = "Car" + realCarIndex + "Open";
            if (PlayerPrefs.HasKey(key))
            {
                curOpened = PlayerPrefs.GetInt(key);
            }
            
            if (curOpened == 1)
            {
                carLockScript.carLocked = false;
            }
        }
        
        // isSelected compares the displayed index with the saved choice, so the GUI can mark the
        // car currently in use.
        bool isSelected = false;
        if (this.selCarIndex == this.curCarIndex)
        {
            isSelected = true;
        }
        
        if (carLockScript.carPrice >= 1000)
        {
            this.garageGuiCtrl.CarLocked(carLockScript.carLocked, isSelected , carLockScript.carPrice.ToString("0 000"), carLockScript.tier.ToString());
        }
        else this.garageGuiCtrl.CarLocked(carLockScript.carLocked, isSelected , carLockScript.carPrice.ToString(), carLockScript.tier.ToString());
        
        
    }
    
    /// <summary>
    /// Walks the array in order and unlocks the first car that is still locked, has a positive
    /// price, is not Sport, Truck or Tank tier, and has no stored 1; it then returns true. Returns
    /// false when no car qualifies. The component's carLocked flag is not changed here;
    /// CheckCarLock clears it the next time that car is shown.
    /// </summary>
    public bool GiftCar()
    {
        for (int i = 0; i < this.cars.Length; i ++)
        {
            CarLocked carLockScript = this.cars[i].GetComponent<CarLocked>();
            
            if (carLockScript.carLocked && carLockScript.carPrice > 0 && carLockScript.tier != Tier.Sport && carLockScript.tier != Tier.Truck && carLockScript.tier != Tier.Tank)
            {
                int realCarIndex = carLockScript.realCarIndex;
                
                string key = "Car" + realCarIndex + "Open";
                
                int curOpened = 0;
                
                // A missing key and a stored value other than 1 both count as locked. Each of
                // these paths writes 1 and runs the five-car achievement check.
                if (PlayerPrefs.HasKey(key))
                {
                    curOpened = PlayerPrefs.GetInt(key);
                }
                else
                {
                    PlayerPrefs.SetInt(key, 1);
                    this.CheckFor5OpenedCars();
                    return true;
                }
                
                if (curOpened != 1)
                {
                    PlayerPrefs.SetInt(key, 1);
					this.CheckFor5OpenedCars();
                    return true;
                }
            }
        }
        
        return false;
    }
    
    
    #region Menu Actions
    /// <summary>
    /// Saves the displayed car under both keys, its array position and its real index. CheckCarLock
    /// then runs again to refresh the GUI's selected state.
    /// </summary>
    public void OnBtnSelectCar()
    {
		this.soundPlayer.Play();
				
        this.selCarIndex = this.curCarIndex;
        PlayerPrefs.SetInt("SelectedCarIndex", this.selCarIndex);
        PlayerPrefs.SetInt("SelectedRealCarIndex", this.cars[this.selCarIndex].GetComponent<CarLocked>().realCarIndex);
        this.CheckCarLock();
    }
    
    
    
    /// <summary>
    /// These mode buttons only set the mode and tell the GUI; none of them calls TuningController.
    /// </summary>
    public void OnBtnSelectTune()
    {
        this.soundPlayer.Play();
        
        this.mode = Mode.selectTuneMode;
        this.garageGuiCtrl.SwitchMode(this.mode);
    }
    
    
    
    public void OnBtnPaintMode()
    {
        this.soundPlayer.Play();
        
        this.mode = Mode.paintMode;
        this.garageGuiCtrl.SwitchMode(this.mode);

    }
    
    public void OnBtnTuningMode()
    {
        this.soundPlayer.Play();
        
        this.mode = Mode.tuningMode;
        this.garageGuiCtrl.SwitchMode(this.mode);
    }
    
    public void OnBtnConfigMode()
    {
        this.soundPlayer.Play();
        
        this.mode = Mode.configMode;
        this.garageGuiCtrl.SwitchMode(this.mode);
    }
    
    /// <summary>
    /// SaveConfig runs first in every mode, so tuning changes are kept whichever screen is left.
    /// </summary>
    public void OnBtnBack()
    {
        this.soundPlayer.Play();
        
        this.tuningCtrl.SaveConfig();
        
        switch (this.mode)
        {
            // Leaving the car list discards browsing: the saved selection is reloaded and shown,
            // the menu GUI returns, and the camera goes to point 2.
            case Mode.carMode:
            {
                if (PlayerPrefs.HasKey("SelectedCarIndex"))
                {
                    this.selCarIndex = PlayerPrefs.GetInt("SelectedCarIndex");
                }
                
                this.curCarIndex = this.selCarIndex;
                
                this.ShowCar();
                
                menuGui.SetActive(true);
                garageGui.SetActive(false); 
				
				CamView(2);
				
            }break;
            // These sub-modes of the car screen fall back to carMode with camera point 1.
            case Mode.tuningMode:
            case Mode.paintMode:
            case Mode.configMode:
            {
                this.mode = Mode.carMode;
                this.garageGuiCtrl.SwitchMode(this.mode);
				
				CamView(1);
            }break;
            case Mode.selectTuneMode:
            {
                // Leaving part selection returns to tuningMode and has TuningController reset the
                // detail.
                this.mode = Mode.tuningMode;
                this.garageGuiCtrl.SwitchMode(this.mode);
                
                this.tuningCtrl.ResetDetail();
            }break;
			case Mode.manualRotateMode:
			{
				// OnBtnManualRotate is a toggle. Because mode is manualRotateMode here, it takes
				// the exit branch back to carMode.
				this.OnBtnManualRotate();
			}break;
        }
        
    }
	
	/// <summary>
	/// CancelInvoke with no argument cancels every pending Invoke on this component, including a
	/// queued LoadNextLevel or CamViewTuneDisable.
	/// </summary>
	public void MoveCam()
	{
		this.moveCamToFirstPosition = false;
		this.CancelInvoke();
	}
    
	const string SelectedCarIndex = "SelectedCarIndex";
	const string SelectedRealCarIndex = "SelectedRealCarIndex";

    /// <summary>
    /// A locked car is not saved as the choice. The previously saved car stays selected and the
    /// next scene still loads.
    /// </summary>
    public void OnBtnFrwd()
    {
        if (!this.cars[this.curCarIndex].GetComponent<CarLocked>().carLocked)
        {
            this.selCarIndex = this.curCarIndex;
            PlayerPrefs.SetInt(SelectedCarIndex, this.selCarIndex);
            PlayerPrefs.SetInt(SelectedRealCarIndex, this.cars[this.selCarIndex].GetComponent<CarLocked>().realCarIndex);
        }
        
        this.garageGuiCtrl.ShowLoading();
        this.soundPlayer.Play();
        
        this.tuningCtrl.SaveConfig();
        
        // The scene load runs 0.1 s later through Invoke, after the loading screen and sound have
        // started.
        this.Invoke("LoadNextLevel", 0.1f);
    }
    
    void LoadNextLevel()
    {
    
        
        // Tutorial.OnBtnToGarage writes the "Learned" key. Until that key exists, the tutorial
        // scene loads instead of nextScene, with GameMode set to the tutorial constant.
        if(PlayerPrefs.HasKey("Learned"))
        {
            SceneManager.LoadScene(this.nextScene);
        }
        else
        {
            PlayerPrefs.SetInt("GameMode", Constants.TUTORIAL_MODE);
            SceneManager.LoadScene(this.tutorialScene);
        }
                
    }
    
    /// <summary>
    /// Also called with a negative amount to pay for a car. The money label is refreshed only when
    /// the GUI controller is present.
    /// </summary>
    public void AddPlayerMoney(int money)
    {
        this.playerMoney.AddPlayerMoney(money);
        if (this.garageGuiCtrl)
        {
            if (this.GetPlayerMoney() >= 1000)
            {
                this.garageGuiCtrl.ShowMoney(this.GetPlayerMoney().ToString("0 000"));
            }
            else this.garageGuiCtrl.ShowMoney(this.GetPlayerMoney().ToString());
        }
    }
    
    public int GetPlayerMoney()
    {
        return this.playerMoney.playerMoney;
    }
    
    /// <summary>
    /// Only checks the balance and opens a dialog; the purchase itself happens in
    /// OnBtnPlayerAcceptBuyCar.
    /// </summary>
    public void OnBtnBuyCar()
    {
        this.soundPlayer.Play();
        
        if (this.GetPlayerMoney() >= this.cars[this.curCarIndex].GetComponent<CarLocked>().carPrice)
        {
            this.garageGuiCtrl.ShowDialogBuyCar();
        }
        else
        {
            this.garageGuiCtrl.ShowDialogNoMoney();
        }
    }
    
    /// <summary>
    /// The order matters. The key is written before CheckCarLock, so that check sees 1 and clears
    /// the lock flag. The price is taken through AddPlayerMoney, so the money label updates.
    /// Finally the car is saved as the choice.
    /// </summary>
    public void OnBtnPlayerAcceptBuyCar()
    {
        this.soundPlayer.Play();
        
        this.mode = Mode.carMode;
        this.garageGuiCtrl.SwitchMode(this.mode);
        
        this.selCarIndex = this.curCarIndex;
        
        int realCarIndex = this.cars[this.curCarIndex].GetComponent<CarLocked>().realCarIndex;
        
        PlayerPrefs.SetInt("Car" + realCarIndex + "Open", 1);
        
        int carPrice = this.cars[this.curCarIndex].GetComponent<CarLocked>().carPrice;
        this.AddPlayerMoney(- carPrice);
        
        this.CheckCarLock();
        
        this.tuningCtrl.SetCurrentCar(this.cars[this.curCarIndex].transform, this.cars[this.curCarIndex].GetComponent<CarLocked>().realCarIndex);
        
        PlayerPrefs.SetInt("SelectedCarIndex", this.selCarIndex);
        PlayerPrefs.SetInt("SelectedRealCarIndex", this.cars[this.selCarIndex].GetComponent<CarLocked>().realCarIndex);
        
		this.CheckFor5OpenedCars();
    }
    #endregion
	
	/// <summary>
	/// Counts cars whose "Open" key exists, whatever value it holds. At 5 or more it reports
	/// progress 3 to Social2 if an instance exists, and it does so again on every later gift or
	/// purchase.
	/// </summary>
	private void CheckFor5OpenedCars()
	{
		int opened = 0;
		
		for (int i = 0; i < this.cars.Length; i ++)
        {
			CarLocked carScript = this.cars[i].GetComponent<CarLocked>();
			int realCarIndex = carScript.realCarIndex;
			
			string key = "Car" + realCarIndex + "Open";
			if (PlayerPrefs.HasKey(key))
			{
				opened ++;
			}
		}
		
		if (opened >= 5)
		{
			if (Social2.Instance) 
			{
				Social2.Instance.ReportProgress(3);
			}        
		}        
	}
    
    

    /// <summary>
    /// Seconds since the last ad attempt, counted in scaled time.
    /// </summary>
    float time;
    void Update()
    {
       time += Time.deltaTime;
        // Every 5 seconds of game time an ad is requested for the main menu location, if an
        // AdsManager exists.
        if (time > 5)
        {
            time = 0;
            
            if (AdsManager.Instance)
            {
                AdsManager.Instance.ShowAds(Location.MainMenu);
            }
            
        }
        
        
        
        // Each frame the camera moves Time.deltaTime*5 of the remaining gap to tuneCam (about 8%
        // at 60 fps) and turns by deltaTime*2. Only points 3 and 4 also turn the podium toward
        // podiumRotation.
        if (this.camViewTune)
        {
			if (this.tuneCam == this.camPoint3 || this.tuneCam == this.camPoint4)
			{
				float newRotationY = Mathf.LerpAngle(this.podium.transform.eulerAngles.y, podiumRotation.y, Time.deltaTime * 2);
				this.podium.transform.eulerAngles = new Vector3(0, newRotationY, 0);
			}
			
			this.cam.position = Vector3.Lerp(cam.position, this.tuneCam.position, Time.deltaTime * 5);
			
			
			float cameraRotationX = Mathf.LerpAngle(this.cam.transform.eulerAngles.x, this.tuneCam.transform.eulerAngles.x, Time.deltaTime * 2);
			float cameraRotationY = Mathf.LerpAngle(this.cam.transform.eulerAngles.y, this.tuneCam.transform.eulerAngles.y, Time.deltaTime * 2);
			this.cam.transform.eulerAngles = new Vector3(cameraRotationX, cameraRotationY, 0);
        }
		
    }
    
    public void OnBtnFreeMoney()
    {
        this.soundPlayer.Play();
        if (AdsManager.Instance)
		AdsManager.Instance.ShowAdsReward();
    }
    
    Transform tuneCam;
    
	
	/// <summary>
	/// Picks the camera target and the podium spin. Point 1 spins the podium at speed 15 and the
	/// others stop it. Point 3 stores an angle of 30° and points 4 and 5 store 85°, but Update
	/// applies the angle only for points 3 and 4. Any other number keeps the current target and
	/// still turns easing on.
	/// </summary>
	public void CamView(int num)
	{
		switch(num)
		{
			case 1: podium.GetComponent<Podium>().speed = 15; tuneCam = camPoint1; break;
			case 2: podium.GetComponent<Podium>().speed = 0;  tuneCam = camPoint2; break;
			case 3: podium.GetComponent<Podium>().speed = 0;  podiumRotation = new Vector3(0, 30, 0); tuneCam = camPoint3; break;
			case 4: podium.GetComponent<Podium>().speed = 0;  podiumRotation = new Vector3(0, 85, 0); tuneCam = camPoint4; break;
			case 5: podium.GetComponent<Podium>().speed = 0;  podiumRotation = new Vector3(0, 85, 0); tuneCam = camPoint5; break;
		}
		camViewTune = true;
	}
    
	/// <summary>
	/// Called by name through SendMessage; grants 500 coins.
	/// </summary>
	void FreeCoinsReward()
	{
		AddPlayerMoney(500);
	}
	
	/// <summary>
	/// Runs through Invoke 2 s after manual rotation starts, so Update stops steering the camera
	/// after two seconds of easing toward point 5.
	/// </summary>
	void CamViewTuneDisable()
	{
		this.camViewTune = false;
	}
	
	Vector3 podiumRotation;
	bool camViewTune;
	
	
	/// <summary>
	/// Toggles manual rotation. Entering switches the mode, eases toward point 5 and hands the
	/// podium to manual control. Leaving cancels the pending disable, so easing stays on, and
	/// returns the camera to point 1.
	/// </summary>
	public void OnBtnManualRotate()
	{
		if (this.mode != Mode.manualRotateMode)
		{
			this.mode = Mode.manualRotateMode;
			this.garageGuiCtrl.SwitchMode(this.mode);
			this.CamView(5);
            this.podium.GetComponent<Podium>().manualRotation = true;
			this.Invoke("CamViewTuneDisable", 2);
		}
		else
		{
			this.mode = Mode.carMode;
			this.garageGuiCtrl.SwitchMode(this.mode);            
			this.podium.GetComponent<Podium>().manualRotation = false;
			this.CancelInvoke("CamViewTuneDisable");
			
			this.CamView(1);
		}
	}
    
}
