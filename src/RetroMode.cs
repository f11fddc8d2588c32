/*
 * Applies a skybox with ambient light raised to 1.5. At start it adds a Grayscale image effect to
 * the main camera, using the assigned shader, so the scene renders in grayscale.
 */
using UnityEngine;

public class RetroMode : MonoBehaviour {
	
	public string skyBoxMaterialName;
	public Shader grayscaleShader;
	private Material skyBoxMaterial;
	
	
	void Awake()
	{
		skyBoxMaterial = (Material)Resources.Load("Skyboxes/"+skyBoxMaterialName,typeof(Material));
	}
	
	void Start () {
		RenderSettings.skybox = skyBoxMaterial;
		RenderSettings.ambientIntensity = 1.5f;  
		
		// Attach Grayscale Script to the Main Camera
		GameObject mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		UnityStandardAssets.ImageEffects.Grayscale grayScale = mainCam.AddComponent<UnityStandardAssets.ImageEffects.Grayscale>();
		grayScale.shader = grayscaleShader; 
		grayScale.enabled = true;
		
	}
}
