using UnityEngine;

/// <summary>
/// Groups the parts of one category for painting and tuning.
/// </summary>
public class CarPartCategory : MonoBehaviour {

    // тип детали - расширение двигателя, туба и тд
    public CarPartCategories carPartCategoryName;
    public int carPartCategoryIndex;
    public CommonPart[] parts;
}
