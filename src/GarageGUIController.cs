/*
 * Shows and hides garage UI for GarageController2. SwitchMode, CarLocked and ShowLoading first
 * hide the mode panels through PanelsInit, then show what fits the mode or the car's lock and
 * selection state. Other methods fill labels with preformatted strings, open dialogs, pass stat
 * values to ConfigBar components and pick the panel variant for a car's unit count. SwitchMode
 * sets the selectTuneMode flag, which gates ShowSelectTuneLbl, and PanelsInit clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageGUIController : MonoBehaviour {

    public GameObject carModePanel;
	public GameObject configModePanel;
	public GameObject paintModePanel;
	public GameObject tuningModePanel;
	public GameObject buyCarPanel;
	public GameObject sportCarPanel;
	public GameObject selectCarPanel;
    public GameObject tierLbl;

	public GameObject selectTunePanel;
	public GameObject btnBuyTune;
	public GameObject lblSelectTune;
	public GameObject btnSelectTune;

	public GameObject leftBtn;
	public GameObject rightBtn;
	public GameObject lockIcon;

	public GameObject lblMoney;


	public GameObject dialogBuyCar;

	public GameObject dialogBuyTune;

	public GameObject dialogNoMoney;
	public GameObject dialogUpgradeAcceleration;

	public GameObject dialogUpgradeHandling;


	public GameObject dialogUpgradeBraking;

	public GameObject dialogUpgradedToMax;

    public GameObject dialogRewardedVideo;

    public GameObject shop;


    public GameObject accelerationBar;
    public GameObject handlingBar;
    public GameObject brakingBar;

    public GameObject maxAcceleration;
    public GameObject buyAcceleration;
    public GameObject maxBraking;
    public GameObject buyBraking;
    public GameObject maxHandling;
    public GameObject buyHandling;

    /// <summary>
    /// True only from SwitchMode with selectTuneMode until the next PanelsInit.
    /// </summary>
    public bool selectTuneMode;

	public GameObject carModePanel2Unit;
	public GameObject carModePanel3Unit;
	public GameObject carModePanel0Unit;

	public GameObject tuningModePanel3Unit;
	public GameObject tuningModePanel2Unit;
	public GameObject tuningModePanel1Unit;
	public GameObject tuningModePanel0Unit;

	public GameObject upPanel;

	public GameObject loadingLbl;

	public GameObject btnBack;
	public GameObject btnPlay;
	public GameObject oneBonusLifeLbl;

	public AudioSource soundPlayer;

    void Awake()
    {
		// Requires a scene object named SoundPlayer with an AudioSource; ShowShop plays it.
		soundPlayer = GameObject.Find("SoundPlayer").GetComponent<AudioSource>();
    }
    public void ShowMoney(string money)
	{
		lblMoney.GetComponent<Text>().text = money;
	}


	/// <summary>
	/// Hides only these seven panels; lockIcon, the arrows, upPanel and the dialogs keep their
	/// state.
	/// </summary>
	private void PanelsInit()
	{
		carModePanel.SetActive (false);
		configModePanel.SetActive (false);
		paintModePanel.SetActive (false);
		tuningModePanel.SetActive (false);
		buyCarPanel.SetActive (false);
		selectCarPanel.SetActive (false);
		selectTunePanel.SetActive (false);

		selectTuneMode = false;
	}

	public void SwitchMode(Mode mode)
	{
		PanelsInit ();

		// Each case turns on only what it needs. selectTuneMode leaves the arrows alone, and only
		// carMode, buyMode and manualRotateMode touch upPanel.
		switch (mode)
		{
			case Mode.carMode:
            carModePanel.SetActive(true);
            ShowLeftRightBtn(true);
            upPanel.SetActive(true);
            break;

            case Mode.configMode:
            configModePanel.SetActive(true);
            ShowLeftRightBtn(false);
            break;

			case Mode.paintMode:
			paintModePanel.SetActive (true);
			ShowLeftRightBtn (false);
			break;

			case Mode.tuningMode:
			tuningModePanel.SetActive (true);
			ShowLeftRightBtn (false);
			break;

			case Mode.selectTuneMode:
			// Must be set first, since ShowSelectTuneLbl does nothing while the flag is false.
			selectTuneMode = true;
			ShowSelectTuneLbl();
			break;

			case Mode.manualRotateMode:
			ShowLeftRightBtn (false);
			upPanel.SetActive(false);
			break;

			case Mode.buyMode:
			buyCarPanel.SetActive (true);
			ShowLeftRightBtn (true);
			upPanel.SetActive(true);
			break;

		}
	}

    

	public void CarLocked(bool locked, bool selected, string price, string tier)
	{
		lockIcon.SetActive(locked);

		// Runs after lockIcon is set, so the icon survives the reset. Then it shows buyCarPanel if
		// locked, otherwise carModePanel for the selected car or selectCarPanel for any other.
		PanelsInit ();

        tierLbl.GetComponent<Text>().text = tier;

		if(locked)
		{
			// GetComponentInChildren checks lockIcon itself first, then its children.
			Text priceText = lockIcon.GetComponentInChildren<Text>();
			priceText.text = price;
			buyCarPanel.SetActive(true);
		}
		else
		{
			if(selected)
				carModePanel.SetActive(true);
			else
				selectCarPanel.SetActive(true);
		}
		// Compared as text: exactly Truck or Tank shows the bonus life label.
		if (tier == "Truck" || tier == "Tank")
		{
			oneBonusLifeLbl.SetActive(true);
		} else
		{
			oneBonusLifeLbl.SetActive(false);
		}

	}

	public void ShowLeftRightBtn(bool show)
	{
		leftBtn.SetActive(show);
		rightBtn.SetActive(show);
	}

	/// <summary>
	/// This and ShowBuyTuneBtn each show the tune panel with exactly one of the select or buy
	/// buttons and hide the label.
	/// </summary>
	public void ShowSelectTuneBtn()
	{
		selectTunePanel.SetActive(true);
		btnSelectTune.SetActive(true);
		btnBuyTune.SetActive(false);
		lblSelectTune.SetActive(false);
	}

	public void ShowBuyTuneBtn()
	{
		selectTunePanel.SetActive(true);
		btnSelectTune.SetActive(false);
		btnBuyTune.SetActive(true);
		lblSelectTune.SetActive(false);
	}

	public void ShowSelectTuneLbl()
	{
		if(selectTuneMode)
		{
			selectTunePanel.SetActive(true);
			btnSelectTune.SetActive(false);
			btnBuyTune.SetActive(false);
			lblSelectTune.SetActive(true);
		}
	}

	public void ShowDialogBuyCar()
	{
		dialogBuyCar.SetActive(true);
	}

	public void ShowDialogBuyTune()
	{
		dialogBuyTune.SetActive(true);
	}

	public void ShowDialogNoMoney()
	{
		dialogNoMoney.SetActive(true);
	}

    public void ShowDialogRewardedVideo()
    {
        dialogRewardedVideo.SetActive(true);

    }

    public void ShowShop(bool show)
	{
		soundPlayer.Play();
		shop.SetActive(show);
	}

	public void ShowDialogUpgradeAcceleration(string price)
	{
		dialogUpgradeAcceleration.SetActive(true);
		// Only direct children named Price get the text; deeper labels keep their old value.
		foreach (Transform child in dialogUpgradeAcceleration.transform)
		{
			if (child.gameObject.name.Equals("Price"))
			{
				Text p = child.GetComponent<Text>();
				p.text = price;
			}
		}


	}

	public void ShowDialogUpgradeHandling(string price)
	{
		dialogUpgradeHandling.SetActive(true);
		foreach (Transform child in dialogUpgradeHandling.transform)
		{
			if (child.gameObject.name.Equals("Price"))
			{
				Text p = child.GetComponent<Text>();
				p.text = price;
			}
		}


	}

	public void ShowDialogUpgradeBraking(string price)
	{
		dialogUpgradeBraking.SetActive(true);
		foreach (Transform child in dialogUpgradeBraking.transform)
		{
			if (child.gameObject.name.Equals("Price"))
			{
				Text p = child.GetComponent<Text>();
				p.text = price;
			}
		}

	}

	public void ShowDialogUpgradedToMax()
	{
		dialogUpgradedToMax.SetActive(true);
	}

    /// <summary>
    /// Each bar object needs a ConfigBar component; max, current and next values pass straight
    /// through.
    /// </summary>
    public void SetMaxAcceleration(int value)
    {
        accelerationBar.GetComponent<ConfigBar>().SetMaxValue(value);
    }

    public void SetMaxHandling(int value)
    {
        handlingBar.GetComponent<ConfigBar>().SetMaxValue(value);
    }

    public void SetMaxBraking(int value)
    {
        brakingBar.GetComponent<ConfigBar>().SetMaxValue(value);
    }

    public void SetCurAcceleration(int value)
    {
        accelerationBar.GetComponent<ConfigBar>().SetCurValue(value);
        }

    public void SetCurHandling(int value)
    {
        handlingBar.GetComponent<ConfigBar>().SetCurValue(value);
        }

    public void SetCurBraking(int value)
    {
        brakingBar.GetComponent<ConfigBar>().SetCurValue(value);
        }

    public void SetNxtAcceleration(int value)
    {
        accelerationBar.GetComponent<ConfigBar>().SetNxtValue(value);
    }

    public void SetNxtHandling(int value)
    {
        handlingBar.GetComponent<ConfigBar>().SetNxtValue(value);
    }

    public void SetNxtBraking(int value)
    {
        brakingBar.GetComponent<ConfigBar>().SetNxtValue(value);
    }

	public void SetCarModePanelUnits(int units)
	{
		// Only 0, 2 and 3 are handled; any other count leaves all three variants unchanged.
		switch (units)
		{
			case 0:
			carModePanel3Unit.SetActive(false);
			carModePanel2Unit.SetActive(false);
			carModePanel0Unit.SetActive(true);
			break;
			case 3:
			carModePanel3Unit.SetActive(true);
			carModePanel2Unit.SetActive(false);
			carModePanel0Unit.SetActive(false);
			break;
			case 2:
			carModePanel3Unit.SetActive(false);
			carModePanel2Unit.SetActive(true);
			carModePanel0Unit.SetActive(false);
			break;
		}
	}

	public void SetTuningModePanelUnits (int units)
	{
		// Counts 0 to 3 each activate exactly one variant; other values change nothing.
		switch (units)
		{
			case 0:
			tuningModePanel3Unit.SetActive(false);
			tuningModePanel2Unit.SetActive(false);
			tuningModePanel1Unit.SetActive(false);
			tuningModePanel0Unit.SetActive(true);
			break;
			case 2:
			tuningModePanel3Unit.SetActive(false);
			tuningModePanel2Unit.SetActive(true);
			tuningModePanel1Unit.SetActive(false);
			tuningModePanel0Unit.SetActive(false);
			break;
			case 1:
			tuningModePanel3Unit.SetActive(false);
			tuningModePanel2Unit.SetActive(false);
			tuningModePanel1Unit.SetActive(true);
			tuningModePanel0Unit.SetActive(false);
			break;
			case 3:
			tuningModePanel3Unit.SetActive(true);
			tuningModePanel2Unit.SetActive(false);
			tuningModePanel1Unit.SetActive(false);
			tuningModePanel0Unit.SetActive(false);
			break;
		}

	}

	public void ShowLoading()
	{
		// Also hides Back and Play so nothing can be pressed while the scene loads.
		PanelsInit();
		loadingLbl.SetActive(true);
		btnBack.SetActive(false);
		btnPlay.SetActive(false);
	}

}
