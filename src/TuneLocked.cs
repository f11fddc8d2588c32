/*
 * Serialized inspector data: a tune id, its lock flag and price.
 */
using UnityEngine;

public class TuneLocked : MonoBehaviour {

    // for the serialization!!!

	public string tuneId;
	public bool tuneLocked;
	public int tunePrice;

}
