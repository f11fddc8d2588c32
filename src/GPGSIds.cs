/// <summary>
/// Holds string constants for six leaderboards (one per non-tutorial game mode) and five
/// achievements, plus the app bundle identifier.
/// </summary>
public static class GPGSIds
{
	public const string leaderboard_free_ride = "YOUR_LEADERBOARD_FREE_RIDE_ID"; //Freeride
	public const string leaderboard_rain = "YOUR_LEADERBOARD_RAIN_ID"; //Rain
	public const string leaderboard_night = "YOUR_LEADERBOARD_NIGHT_ID"; //Night
	public const string leaderboard_arcade = "YOUR_LEADERBOARD_ARCADE_ID"; //Arcade 
	public const string leaderboard_tank = "YOUR_LEADERBOARD_TANK_ID"; //Tank
	public const string leaderboard_retro = "YOUR_LEADERBOARD_RETRO_ID"; //Retro

	public const string achievement_100000_money = "YOUR_ACHIEVEMENT_100000_MONEY_ID";
	public const string achievement_15000_score = "YOUR_ACHIEVEMENT_15000_SCORE_ID";

	public const string achievement_5_cars = "YOUR_ACHIEVEMENT_5_CARS_ID";
	public const string achievement_destroy_5_cars = "YOUR_ACHIEVEMENT_DESTROY_5_CARS_ID";
	public const string achievement_150_kmh_in_20_sec = "YOUR_ACHIEVEMENT_150_KMH_IN_20_SEC_ID";

	public const string BUNDLE_ID="com.CalbetorGames.RIF";
}

/// <summary>
/// Location is a top-level enum outside the class; with no explicit values, MainMenu is 0 and
/// InGame is 5.
/// </summary>
public enum Location {
	MainMenu,
	Garage,
	Loading,
    Pause,
    MissionEnd,
    InGame
}
