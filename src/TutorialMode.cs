/*
 * Sets the skybox and enables the Tutorial component on the object named Tutorial. It then hands
 * that component to the InputController on the MAIN object so input reaches the tutorial.
 */
using UnityEngine;

public class TutorialMode : MonoBehaviour {
	
	public string skyBoxMaterialName;
	private Tutorial tutorial;
	private GameObject tutorialGui;
	private Material skyBoxMaterial;
	
	void Awake()
	{
		skyBoxMaterial = (Material)Resources.Load("Skyboxes/"+skyBoxMaterialName,typeof(Material));
	}
	
	void Start () {
		RenderSettings.skybox = skyBoxMaterial;
		
		// Activate Tutorial mode
		tutorialGui = GameObject.Find("Tutorial");
		tutorial = tutorialGui.GetComponent<Tutorial>();
		tutorial.enabled = true;
		// Send it to MAIN game object
		GameObject mainGo = GameObject.FindGameObjectWithTag("MAIN");
		mainGo.GetComponent<InputController>().SetTutorialLvl(tutorial);
	}
	
	/// <summary>
	/// Call this only after Start, because the tutorial reference is set there.
	/// </summary>
	public void Finished()
	{
		tutorial.ShowFinished();
	}
}
