/*
 * Lists game modes in the same order as the Constants mode codes.
 */
using UnityEngine;

public enum GameModeEnum
{
	Tutorial, FreeRide, Rain, Night, Arcade, Tank, Retro
}
