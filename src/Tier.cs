/*
 * Car categories, numbered 0 (Starter) to 7 (Truck).
 */
using UnityEngine;

//** Car category
public enum Tier {
	Starter,
	Classic,
	Modern,
	Offroad,
	Sport,
    Retro,
    Tank,
    Truck,
}
