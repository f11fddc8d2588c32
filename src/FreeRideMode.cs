/*
 * Loads a skybox material from Resources in Awake, then applies it with ambient intensity raised
 * to 1.5 in Start.
 */
using UnityEngine;

public class FreeRideMode : MonoBehaviour {
	
	public string skyBoxMaterialName;
	private Material skyBoxMaterial;
	
	
	void Awake()
	{
		skyBoxMaterial = (Material)Resources.Load("Skyboxes/"+skyBoxMaterialName,typeof(Material));
	}
	
	void Start () {
		RenderSettings.skybox = skyBoxMaterial;
		RenderSettings.ambientIntensity = 1.5f;
	}
	

	void Update () {
	
	}
}
