/*
 * Sets the car colour by index into carColors. Normally it tints the _Color of each renderer in
 * colorableParts and then sends PaintDetails to the tuning parts. When isColorableTextures is set,
 * it instead swaps the main texture of the first colorable part.
 */
using UnityEngine;

public class ColorSetting : MonoBehaviour {

    public Color carColor;
    public int startColorNum ;
    public Transform[] colorableParts;
    public Color[] carColors;
	public bool isColorableTextures;
	public Texture[] colorableTextures;
	public Transform[] colorBtns;

	[Range(0.0f, 1.0f)]
	public float btnOpacity;

    public void SetColor(int num)
    {
        // num must be a valid index into carColors, and in texture mode into colorableTextures as
        // well.
        carColor = carColors[num];

		if(isColorableTextures)
		{
			PaintCar(num);
		}
		else
		{
			PaintCar();
		}
    }

    void PaintCar()
    {
        foreach(Transform part in colorableParts)
        {
            Renderer r = null;
            try
            {
                r = part.GetComponent<Renderer>();
            }
            catch
            {
                ;
            }
            if (r != null)
                r.material.SetColor("_Color", carColor);

        }
		PaintDetail();
    }

	void PaintCar(int _num)
	{
		Renderer r = null;
		try
		{
			r = colorableParts[0].GetComponent<Renderer>();

		}
		catch
		{
			;
		}
		if (r != null)
			r.material.mainTexture = colorableTextures[_num];

	}

	void PaintDetail()
	{

		Transform player = GameObject.FindGameObjectWithTag("Player").transform;

		// Only direct children of the Player-tagged object that are tagged Tuning are searched,
		// but their CarPartCategory components may sit at any depth.
		foreach (Transform ch in player) {
			if (ch.gameObject.tag.Equals ("Tuning"))
			{
				Transform tuning = ch;
				CarPartCategory[] categories = tuning.GetComponentsInChildren<CarPartCategory> ();
				foreach(CarPartCategory category in categories)
				{
					foreach(CommonPart part in category.parts)
					{
						// DontRequireReceiver lets parts without a PaintDetails method be skipped
						// silently.
						part.SendMessage("PaintDetails", SendMessageOptions.DontRequireReceiver);

					}

				}
			}
		}
	}
}
