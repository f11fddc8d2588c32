/*
 * Sets a rain skybox with dimmed ambient light and enables the Rain component on the object named
 * Rain. On the city level, it copies its own block numbers into the city builder.
 */
using UnityEngine;

public class RainMode : MonoBehaviour {
	
	public string skyBoxMaterialName;
	public int[] cityBlock1Num;
	public int[] cityBlock2Num;
	
	private Material skyBoxMaterial;
	
	
	void Awake()
	{
		skyBoxMaterial = (Material)Resources.Load("Skyboxes/"+skyBoxMaterialName,typeof(Material));
	}
	
	void Start () {
		RenderSettings.skybox = skyBoxMaterial;
		RenderSettings.ambientIntensity = 0.75f;  
		
		int _curGameLevel = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController2>().CurGameLevel;
		if(_curGameLevel == Constants.CITY_LEVEL) ChangeCityBlock();
		
		GameObject rainGo = GameObject.Find("Rain");
		rainGo.GetComponent<Rain>().enabled = true;
	}
	
	void ChangeCityBlock()
	{
	CityBuilder cityBuilder = GameObject.FindGameObjectWithTag("CityBuilder").GetComponent<CityBuilder>();
		// The loop runs to the builder's cityBlock1Num length, so both arrays here and the
		// builder's cityBlock2Num must be at least that long.
		for (int i = 0; i < cityBuilder.cityBlock1Num.Length; i++) {
			cityBuilder.cityBlock1Num[i] = cityBlock1Num[i];
			cityBuilder.cityBlock2Num[i] = cityBlock2Num[i];
		}
	}
}
