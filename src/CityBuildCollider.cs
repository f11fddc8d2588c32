/*
 * Watches for a Player-tagged collider and, on its first entry, asks the tagged CityBuilder to
 * build one more block; the flag blocks repeats until CityBuilder clears it.
 */
using UnityEngine;

public class CityBuildCollider : MonoBehaviour {

    public bool triggered = false;
    private CityBuilder cityBuilder;

	// Use this for initialization
	void Start () {
        cityBuilder = GameObject.FindGameObjectWithTag("CityBuilder").GetComponent<CityBuilder>();
	}

	void OnTriggerEnter (Collider other) {
        if ((other.gameObject.tag == "Player") && (triggered == false))
        {
            triggered = true;
            cityBuilder.Build();

        }
	}
}
