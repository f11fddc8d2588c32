/*
 * Holds two inspector-set integer counts named for the car and tuning panels.
 */
using UnityEngine;

public class UnitsCount : MonoBehaviour {
	public int carModePanelUnits;
	public int tuningModePanelUnits;
}
