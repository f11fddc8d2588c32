using UnityEngine;

/// <summary>
/// Tank mode's root: sets its skybox and light like the other modes, and hands itself to the supplies
/// under it, each of which gives the player's car one more bonus life.
/// </summary>
public class TankMode : MonoBehaviour {

	public string skyBoxMaterialName;
	private Material skyBoxMaterial;

	void Awake() {
		skyBoxMaterial = (Material)Resources.Load("Skyboxes/" + skyBoxMaterialName, typeof(Material));
		// Supply.tankMode is hidden from the inspector, so it is set here.
		foreach (Supply supply in GetComponentsInChildren<Supply>(true)) {
			supply.tankMode = this;
		}
	}

	void Start() {
		RenderSettings.skybox = skyBoxMaterial;
		RenderSettings.ambientIntensity = 1.5f;
	}

	public void GetSupply() {
		GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerCar>().bonusLife++;
	}
}
