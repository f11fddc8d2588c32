/*
 * Runs the tuning and upgrade screens for the current car, and applies saved tuning when a car
 * enters a race. Saved parts, color and upgrade counts are read through UpgradesXml by
 * realCarIndex; parts and counts are strings of one digit per slot, kept as int arrays while
 * editing. SetCurrentCar or SetCurrentCarGame must run before any button handler. OnBtnTune picks
 * a category, and NextTune and PrevTune preview details through HideShowDetail.
 */
using UnityEngine;
using UnityEngine.UI;

public class TuningController : MonoBehaviour{
	public static TuningController Instance;
	private const int BONNET_INDEX = 1;
	private const int WHEELS_INDEX = 2;
	private const int LOW_RIDE_INDEX = 7;
	private const int SPEED_INDEX = 0;
	private const int BRAKING_INDEX = 1;
	private const int HANDLING_INDEX = 2;
	public bool isGarage = false;
	public GameObject[] wheels;
	
	private UpgradesXml upgradesXml;
	private ColorSetting colorSetting;
	private Upgrades upgrades;
	
	private int carColorInt;
	private int carIndex;
	private int realCarIndex;
	
	private bool initComplete = false;
	/// <summary>
	/// Set when the shown detail differs from the installed one, so ResetDetail knows to restore
	/// it.
	/// </summary>
	private bool needUpdate = false;
	
	private string installedPartsStr;
	/// <summary>
	/// One saved index per part category, in the order of the saved string.
	/// </summary>
	private int[] installedPartsInt;
	
	private string installedUpgradesStr;
	private int[] installedUpgradesInt;
	
	private int curPartIndex = -1;
	private int curDetailIndex = -1;
	
	private CarPartCategory curPartCategory;
	
	private int curTuning = 0;
	private Transform curCar;
	private Transform curCarTuning;

	/// <summary>
	/// Per-step prices set by the OnBtnUpgrade handlers and reused by the matching accept handlers.
	/// </summary>
	private int priceSpeed = 0;
	private int priceBraking = 0;
	private int priceHandling = 0;
	
private GarageGUIController garageGUICtrl;
private GarageController2 garageCtrl;

private void Awake() {
	Instance = this;
	upgradesXml = GetComponent<UpgradesXml>();
	
	// Only the garage has the GUI and money controllers; in a race both stay null.
	if(isGarage){
		GameObject mainObj = GameObject.FindGameObjectWithTag("MAIN");
		garageGUICtrl = mainObj.GetComponent<GarageGUIController>();
		garageCtrl = mainObj.GetComponent<GarageController2>();
	}
}

	public void OnBtnColor(int num){
		carColorInt = num;
		colorSetting.SetColor(carColorInt);
	}

	/// <summary>
	/// Saves the previous car's choices only if its load finished, then clears the flag until
	/// LoadConfig sets it again.
	/// </summary>
	public void SetCurrentCar(Transform car, int _realCarIndex){
		if(initComplete){
			SaveConfig();
		}
		
		initComplete = false;
		realCarIndex = _realCarIndex;
		curCar = car;
		colorSetting = null;
		
		foreach(Transform child in curCar){
			if(child.gameObject.tag.Equals("Tuning")){
				curCarTuning = child;
			}
		}
		
		if(curCarTuning){
			LoadConfig();
		}
	}
	
	public void SetCurrentCarGame(Transform currentCar){
		curCar = currentCar;
		foreach(Transform child in currentCar){
			if(child.gameObject.tag.Equals("Tuning")){
				curCarTuning = child;
			}
		}
		
		if(curCarTuning){
			// Without the saved key, realCarIndex keeps whatever value it already had.
			if(PlayerPrefs.HasKey("SelectedRealCarIndex")){
				realCarIndex = PlayerPrefs.GetInt("SelectedRealCarIndex");
			}
			LoadConfig();
			currentCar.GetComponent<PlayerCar>().SetUpgrades(upgrades);
		}
	}
	
	/// <summary>
	/// OnBtnTune(0) needs installedPartsInt from LoadTuning, and it leaves category 0 selected
	/// after LoadTuning has walked every category.
	/// </summary>
	public void LoadConfig(){
		LoadTuning();
		LoadColor();
		LoadUpgrades();
		OnBtnTune(0);
		initComplete = true;
	}
	
	private void LoadTuning(){
		installedPartsStr = upgradesXml.LoadTuning(realCarIndex);
		CarPartCategory[] partCategories = curCarTuning.GetComponentsInChildren<CarPartCategory>();
		DisableWheels();

		// Each character is one digit, so a slot holds 0 to 9; int.Parse throws on any other
		// character.
		installedPartsInt = new int[installedPartsStr.Length];
		for(int i=0; i<installedPartsStr.Length; i++){
			installedPartsInt[i] = int.Parse(installedPartsStr[i].ToString());

			// Slots beyond the car's category count are kept but not shown.
			if(i<partCategories.Length){
				curPartIndex = i;
				// OnBtnTune sets curPartCategory and curDetailIndex. A stored index past the
				// category's parts is reset to 0 and written back, so stored 5 with 3 parts
				// becomes 0.
				OnBtnTune(curPartIndex);
				
				if(curDetailIndex >= curPartCategory.parts.Length){
					curDetailIndex = 0;
					installedPartsInt[curPartIndex] = curDetailIndex;
				}else{
					curDetailIndex = installedPartsInt[curPartIndex];
				}
				
				OnBtnDetail(curDetailIndex);
			}
		}

		//lowrider
		int heightIndex = installedPartsInt[LOW_RIDE_INDEX];
		// Reads slot 7, so the saved string needs at least eight digits. An out-of-range height,
		// or a LowRider without a car, resets the slot to 0 and leaves the car where it is.
		LowRider lowRider = curCarTuning.GetComponentInChildren<LowRider>();
		if(lowRider){
			if(heightIndex >= lowRider.height.Length || lowRider.car == null){
				heightIndex = 0;
				installedPartsInt[LOW_RIDE_INDEX] = heightIndex;
			}else{
				lowRider.Init();
				lowRider.SetHeightIndex(heightIndex);
			}
		}
	}

	private void DisableWheels(){
		foreach(GameObject wheel in wheels){
			wheel.SetActive(false);
		}
	}
	
	private void LoadColor(){
		colorSetting = curCarTuning.GetComponentInChildren<ColorSetting>();
		// startColorNum is replaced by the saved value right away, and the color is applied only
		// when the car has at least one palette color.
		carColorInt = colorSetting.startColorNum;	
		carColorInt = upgradesXml.LoadColor(realCarIndex);
		if(colorSetting.carColors.Length > 0){
			OnBtnColor(carColorInt);
		}
	}
	
	private void LoadUpgrades(){
		installedUpgradesStr = upgradesXml.LoadUpgrades(realCarIndex);
		
		// Upgrade counts use the same one-digit-per-entry format as tuning.
		installedUpgradesInt = new int[installedUpgradesStr.Length];
		for(int i=0; i<installedUpgradesStr.Length; i++){
			installedUpgradesInt[i] = int.Parse(installedUpgradesStr[i].ToString());
		}
		
		upgrades = curCarTuning.GetComponentInChildren<Upgrades>();
		
		if(upgrades){
			upgrades.LoadConfig(isGarage);
			
			if(isGarage){
				CheckForUpgrades();
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the digit string from installedPartsInt at its loaded length, so each value must
	/// stay a single digit to keep later slots in place; the color is saved beside it.
	/// </summary>
	public void SaveConfig(){
		string [] newInstalledPartsStr = new string[installedPartsStr.Length];
		
		for(int i=0; i<installedPartsStr.Length; i++){
			newInstalledPartsStr[i] = installedPartsInt[i].ToString();
		}
		
		installedPartsStr = string.Join(string.Empty, newInstalledPartsStr);
		upgradesXml.SaveTuning(realCarIndex, installedPartsStr);
		
		upgradesXml.SaveColor(realCarIndex, carColorInt);
	}
	
	/// <summary>
	/// For the low-ride slot the preview starts at the installed height, so the select label shows.
	/// </summary>
	public void OnBtnTune(int tuneIndex){
		curPartIndex = tuneIndex;
		if(isGarage){
			garageGUICtrl.ShowLeftRightBtn(true);
		}
		
		//LowRider
		if(curPartIndex == LOW_RIDE_INDEX){
			curDetailIndex = installedPartsInt[curPartIndex];
			
			if(curDetailIndex == installedPartsInt[LOW_RIDE_INDEX]){
				garageGUICtrl.ShowSelectTuneLbl();
			}else{
				garageGUICtrl.ShowSelectTuneBtn();
			}
		}else{
		
			// The category whose carPartCategoryIndex matches is chosen; with no match,
			// curPartCategory keeps the earlier one.
			CarPartCategory[] partCategories = curCarTuning.GetComponentsInChildren<CarPartCategory>();
			foreach(CarPartCategory prtCat in partCategories){
				if(prtCat.carPartCategoryIndex == curPartIndex){
					curPartCategory = prtCat;
				}
			}
			curDetailIndex = installedPartsInt[curPartIndex];
		}
	}
	
	/// <summary>
	/// Steps the preview forward with wrap-around: for low ride the car moves to the next height,
	/// so index 2 of 3 heights goes to 0; otherwise the next detail is shown without being marked
	/// installed.
	/// </summary>
	public void NextTune(){
		if(curPartIndex == LOW_RIDE_INDEX){
			LowRider lrider = curCarTuning.GetComponentInChildren<LowRider>();
			int cntHeights = lrider.height.Length;
			
			curDetailIndex++;
			
			if(curDetailIndex == cntHeights){
				curDetailIndex = 0;
			}
			lrider.SetHeightIndex(curDetailIndex);
			
			// The select button appears only when the previewed height differs from the installed
			// one.
			if(curDetailIndex == installedPartsInt[LOW_RIDE_INDEX]){
				garageGUICtrl.ShowSelectTuneLbl();
			}else{
				garageGUICtrl.ShowSelectTuneBtn();
			}
		}else{

			int cntParts = curPartCategory.parts.Length;

			curDetailIndex++;
			if(curDetailIndex == cntParts){
				curDetailIndex = 0;
			}

			HideShowDetail(false);
		}
	}
	
	/// <summary>
	/// Mirror of NextTune: stepping below 0 wraps to the last entry, so 0 with 3 parts goes to 2.
	/// </summary>
	public void PrevTune() {
		if(curPartIndex == LOW_RIDE_INDEX){
			LowRider lrider = curCarTuning.GetComponentInChildren<LowRider>();
			int cntHeights = lrider.height.Length;
			
			curDetailIndex--;
			
			if(curDetailIndex == -1){
				curDetailIndex = cntHeights - 1;
			}
			lrider.SetHeightIndex(curDetailIndex);
			
			if(curDetailIndex == installedPartsInt[LOW_RIDE_INDEX]){
				garageGUICtrl.ShowSelectTuneLbl();
			}else{
				garageGUICtrl.ShowSelectTuneBtn();
			}
		}else{
			
			int cntParts = curPartCategory.parts.Length;

			curDetailIndex--;
			if(curDetailIndex == -1){
				curDetailIndex = cntParts - 1;
			}

			HideShowDetail(false);
		}
	}
	
	/// <summary>
	/// Used when loading and when ResetDetail restores the installed detail, so the part is marked
	/// installed.
	/// </summary>
	private void OnBtnDetail(int i){
		curDetailIndex = i;
		HideShowDetail(true);
	}
	
	/// <summary>
	/// loadConfig is true when applying saved data. It marks the part installed, and so owned,
	/// without changing the buy or select buttons.
	/// </summary>
	private void HideShowDetail(bool loadConfig){
		// Parts are matched by carPartIndex, not by array position; the match is shown and every
		// other part is hidden via OnBtnPart.
		foreach(CommonPart part in curPartCategory.parts){
			if(part.carPartIndex == curDetailIndex){
				part.SendMessage("OnBtnPart",true, SendMessageOptions.DontRequireReceiver);
				
				CommonPart cmnPrt = part.GetComponentInChildren<CommonPart>();
				if(cmnPrt){
					if(loadConfig){
						cmnPrt.installed = true;
						cmnPrt.tuneLocked = false;
					}else{
						// Locked parts offer purchase, installed ones the select label and others
						// the select button; needUpdate records whether the preview differs from
						// the installed state.
						if(cmnPrt.tuneLocked){
							garageGUICtrl.ShowBuyTuneBtn();
							needUpdate = true;
						}else{
							if(cmnPrt.installed){
								garageGUICtrl.ShowSelectTuneLbl();
								needUpdate = false;
							}else{
								garageGUICtrl.ShowSelectTuneBtn();
								needUpdate = true;
							}
						}
					}
				}
			}else{
				part.SendMessage("OnBtnPart",false, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Records the previewed detail as installed; for the low-ride slot only the index is stored.
	/// </summary>
	public void OnBtnSelectTune(){
		installedPartsInt[curPartIndex] = curDetailIndex;
		garageGUICtrl.ShowSelectTuneLbl();
		
		//lowrider
		if(curPartIndex == LOW_RIDE_INDEX){
		}else{
			// Only the matched part keeps the installed flag, so HideShowDetail later shows the
			// select label for it alone.
			foreach(CommonPart part in curPartCategory.parts){
				CommonPart cmnPrt = part.GetComponentInChildren<CommonPart>();
				if(part.carPartIndex == curDetailIndex){
					cmnPrt.installed = true;
				}else{
					cmnPrt.installed = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Only opens a confirm or no-money dialog; money is taken in OnBtnPlayerAcceptBuyTune, which
	/// checks the balance again.
	/// </summary>
	public void OnBtnBuyTune(){
		int tunePrice = 0;
		CommonPart cmnPrt = null;
		
		foreach(CommonPart part in curPartCategory.parts){
			cmnPrt = part.GetComponentInChildren<CommonPart>();
			if(part.carPartIndex == curDetailIndex){
				tunePrice = cmnPrt.tunePrice;
			}
		}
		
		if(garageCtrl.GetPlayerMoney() >= tunePrice){
			garageGUICtrl.ShowDialogBuyTune();
		}else{
			garageGUICtrl.ShowDialogNoMoney();
		}
	}
	
	/// <summary>
	/// On purchase the part is unlocked and installed, its price deducted and its carPartIndex
	/// stored for the slot, while siblings lose the installed flag.
	/// </summary>
	public void OnBtnPlayerAcceptBuyTune(){
		int tunePrice = 0;
		CommonPart cmnPrt = null;
		
		foreach(CommonPart part in curPartCategory.parts){
			if(part.carPartIndex == curDetailIndex){
				cmnPrt = part.GetComponentInChildren<CommonPart>();
				tunePrice = cmnPrt.tunePrice;
			}
		}
		
		if(garageCtrl.GetPlayerMoney() >= tunePrice){
			garageGUICtrl.ShowSelectTuneLbl();
			foreach(CommonPart part in curPartCategory.parts){
				CommonPart cp = part.GetComponentInChildren<CommonPart>();
				if(part.carPartIndex == curDetailIndex){
					cp.installed = true;
				}else{
					cp.installed = false;
				}
			}
			cmnPrt.tuneLocked = false;
			garageCtrl.AddPlayerMoney(-tunePrice);
			installedPartsInt[curPartIndex] = cmnPrt.carPartIndex;
		}else{
			garageGUICtrl.ShowDialogNoMoney();
		}

	}
	
	/// <summary>
	/// Step price is 5% of the absolute car price, floored, times the upgrades already bought: a
	/// car price of 20000 gives 1000, so a count of 2 costs 2000 and a count of 0 costs nothing.
	/// </summary>
	public void OnBtnUpgradeAcceleration(){
		priceSpeed = Mathf.FloorToInt( Mathf.Abs( curCar.GetComponent<CarLocked>().carPrice ) * 0.05f );
		
		int price = priceSpeed * installedUpgradesInt[SPEED_INDEX];
		
		if(garageCtrl.GetPlayerMoney() >= price){
			if(upgrades.CanUpgradeAcceleration()){
				garageGUICtrl.ShowDialogUpgradeAcceleration(price.ToString());
			}else{
				garageGUICtrl.ShowDialogUpgradedToMax();
			}
		}else{
			garageGUICtrl.ShowDialogNoMoney();
		}
	}
	
	public void OnBtnUpgradeBraking(){
		priceBraking = Mathf.FloorToInt( Mathf.Abs( curCar.GetComponent<CarLocked>().carPrice ) * 0.05f );
		
		int price = priceBraking * installedUpgradesInt[BRAKING_INDEX];
		
		if(garageCtrl.GetPlayerMoney() >= price){
			if(upgrades.CanUpgradeBraking()){
				garageGUICtrl.ShowDialogUpgradeBraking(price.ToString());
			}else{
				garageGUICtrl.ShowDialogUpgradedToMax();
			}
		}else{
			garageGUICtrl.ShowDialogNoMoney();
		}
	}
	
	public void OnBtnUpgradeHandling(){
		priceHandling = Mathf.FloorToInt( Mathf.Abs( curCar.GetComponent<CarLocked>().carPrice ) * 0.05f );
		
		int price = priceHandling * installedUpgradesInt[HANDLING_INDEX];
		
		if(garageCtrl.GetPlayerMoney() >= price){
			if(upgrades.CanUpgradeHandling()){
				garageGUICtrl.ShowDialogUpgradeHandling(price.ToString());
			}else{
				garageGUICtrl.ShowDialogUpgradedToMax();
			}
		}else{
			garageGUICtrl.ShowDialogNoMoney();
		}
	}
	
	/// <summary>
	/// Needs priceSpeed from OnBtnUpgradeAcceleration, and it charges before the count is raised,
	/// so the price matches the one shown in the dialog.
	/// </summary>
	public void OnBtnAcceptUpgradeAcceleration(){
		int speed = upgrades.UpgradeAcceleration();
		upgradesXml.SaveAcceleration(realCarIndex, speed);
		garageCtrl.AddPlayerMoney(-priceSpeed * installedUpgradesInt[SPEED_INDEX]);
		
		installedUpgradesInt[SPEED_INDEX]++;
		CheckForUpgrades();
		SaveUpgrades();
	}
	
	public void OnBtnAcceptUpgradeBraking(){
		int braking = upgrades.UpgradeBraking();
		upgradesXml.SaveBraking(realCarIndex, braking);
		garageCtrl.AddPlayerMoney(-priceBraking * installedUpgradesInt[BRAKING_INDEX]);
		
		installedUpgradesInt[BRAKING_INDEX]++;
		CheckForUpgrades();
		SaveUpgrades();
	}
	
	public void OnBtnAcceptUpgradeHandling(){
		int handling = upgrades.UpgradeHandling();
		upgradesXml.SaveHandling(realCarIndex, handling);
		garageCtrl.AddPlayerMoney(-priceHandling * installedUpgradesInt[HANDLING_INDEX]);
		
		installedUpgradesInt[HANDLING_INDEX]++;
		CheckForUpgrades();
		SaveUpgrades();
	}

	/// <summary>
	/// Restores the installed detail after an unfinished preview, and does nothing when needUpdate
	/// is false.
	/// </summary>
	public void ResetDetail(){
		if(needUpdate){
			needUpdate = false;
			curDetailIndex = installedPartsInt[curPartIndex];
			OnBtnDetail(curDetailIndex);
		}
	}
	
	private void SaveUpgrades(){
		string [] newUpgrStr = new string[installedUpgradesStr.Length];
		for(int i=0; i<installedUpgradesStr.Length; i++){
			newUpgrStr[i] = installedUpgradesInt[i].ToString();
		}
		installedUpgradesStr = string.Join(string.Empty, newUpgrStr);
		
		upgradesXml.SaveUpgrades(realCarIndex, installedUpgradesStr);
	}
	
	/// <summary>
	/// Shows the max marker and hides the buy button for each stat that has reached its maximum.
	/// </summary>
	private void CheckForUpgrades(){
		if(!upgrades.CanUpgradeAcceleration()){
			garageGUICtrl.maxAcceleration.SetActive(true);
			garageGUICtrl.buyAcceleration.SetActive(false);
		}else{
			garageGUICtrl.maxAcceleration.SetActive(false);
			garageGUICtrl.buyAcceleration.SetActive(true);
		}

		if(!upgrades.CanUpgradeBraking()){
			garageGUICtrl.maxBraking.SetActive(true);
			garageGUICtrl.buyBraking.SetActive(false);
		}else{
			garageGUICtrl.maxBraking.SetActive(false);
			garageGUICtrl.buyBraking.SetActive(true);
		}

		if(!upgrades.CanUpgradeHandling()){
			garageGUICtrl.maxHandling.SetActive(true);
			garageGUICtrl.buyHandling.SetActive(false);
		}else{
			garageGUICtrl.maxHandling.SetActive(false);
			garageGUICtrl.buyHandling.SetActive(true);
		}
	}
}
