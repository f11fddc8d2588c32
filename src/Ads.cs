/*
 * Declares shared enums for ad networks, upgrade steps, garage modes and car part categories; no
 * logic.
 */
using ChartboostSDK;
using UnityEngine;

public enum Ads {
	AdColony,
	UnityAds,
	Chartboost
}

public enum Step {
    Zero,
    Hi,
    Accel,
    Brake,
    Handling
}
public enum Mode {
	carMode,
	tuningMode,
	paintMode,
	configMode,
	selectTuneMode,
	manualRotateMode,
	buyMode
};

public enum CarPartCategories { BumperFront, Bonnet, Wheels, BumperRear, LowRider };
