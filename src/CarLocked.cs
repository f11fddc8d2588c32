/*
 * Per-car garage data: lock flag, price, saved car index, tier and offsets.
 */
using UnityEngine;

public class CarLocked : MonoBehaviour
{
	public bool carLocked;
	public int carPrice;
    public int realCarIndex;
	public Tier tier;
	public float garageOffsetY;
	public float garageOffsetZ;
}
