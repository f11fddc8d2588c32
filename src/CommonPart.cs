using UnityEngine;

/// <summary>
/// Data for one tuning part: its category, index, owning car, price and lock and install state.
/// </summary>
public class CommonPart : MonoBehaviour {

    //тип детали - двигатели, туба и тд
    public CarPartCategories carPartCategoryName;
    public int carPartIndex;
    public string carId;
    public bool tuneLocked;
    public bool installed;
    public int tunePrice;

	// Use this for initialization
	void Start () {
	
	}
}
