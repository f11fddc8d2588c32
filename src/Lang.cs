using UnityEngine;

// ** For choose language
public enum Lang {
	/// <summary>
	/// Languages the text can be shown in.
	/// </summary>
	En,
	Ru
}
