/*
 * Defines integer mode, level and vehicle codes, and a Utilities class of static strings with a
 * salted MD5 helper. Md5Sum appends randomString before hashing, so changing that field changes
 * every hash it returns. The leaderboard and achievement fields hold the same values as the
 * GPGSIds constants.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Text;
using System.Security.Cryptography;

public static class Constants
{
	/// <summary>
	/// Codes 0 to 6 follow GameModeEnum's order, so casting between them lines up.
	/// </summary>
	public const int TUTORIAL_MODE = 0;
	
	public const int FREERIDE_MODE = 1;
	
	public const int RAIN_MODE = 2;

	public const int NIGHT_MODE = 3;
	
	public const int ARCADE_MODE = 4;
	
	public const int TANK_MODE = 5;
	
	public const int RETRO_MODE = 6;



	public const int CITY_LEVEL = 0;
	public const int SPORT_LEVEL = 1;


	public const int VEHICLE_TANK = 21;
	public const int VEHICLE_ZIL_114 = 31;

	public const int VEHICLE_GAZ_21 = 32;
	public const int VEHICLE_GAZ_13 = 20;
}

public class Utilities 
{
	public static string moneyVerifyField="2sQtVhi5L4";
	public static string scoreVerifyField="7wQtMhp0Lq";
	public static string carListStrVerifyField="lX6Me0eLTV";
	public static string playerCarVerifyField="Uhkqe1jhJi";
	
	public static int randomNumber=822601;
	public static string randomString="YOUR_HASH_SALT";
	public static string adsOffCode="YOUR_ADS_OFF_CODE";

	public static string leaderboard1="YOUR_LEADERBOARD_FREE_RIDE_ID";
	public static string leaderboard2="YOUR_LEADERBOARD_RAIN_ID";
	public static string leaderboard3="YOUR_LEADERBOARD_NIGHT_ID";
	public static string leaderboard4="YOUR_LEADERBOARD_ARCADE_ID";
	public static string leaderboard5="YOUR_LEADERBOARD_TANK_ID";
	public static string leaderboard6="YOUR_LEADERBOARD_RETRO_ID";
	
	public static string achievement_100000_money="YOUR_ACHIEVEMENT_100000_MONEY_ID";
	public static string achievement_15000_score="YOUR_ACHIEVEMENT_15000_SCORE_ID";
	
	public static string achievement_5_cars="YOUR_ACHIEVEMENT_5_CARS_ID";
	public static string achievement_destroy_5_cars="YOUR_ACHIEVEMENT_DESTROY_5_CARS_ID";
	public static string achievement_150_kmh_in_20_sec="YOUR_ACHIEVEMENT_150_KMH_IN_20_SEC_ID";
	
	/// <summary>
	/// Returns lowercase hex MD5 of the input plus randomString; a null input concatenates as
	/// empty, hashing only the salt.
	/// </summary>
	public static string Md5Sum(string strToEncrypt) 
	{
		strToEncrypt=strToEncrypt+randomString+string.Empty;
		
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hashed bytes to a string (base 16)
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two hex digits, e.g. 10 gives "a", padded to "0a".
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		// MD5 gives 16 bytes, so this is already 32 characters and padding changes nothing.
		return hashString.PadLeft(32, '0');
	}
}
