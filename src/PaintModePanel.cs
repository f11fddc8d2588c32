/*
 * Tints one button per palette color from the scene's ColorSettings object each time the panel is
 * enabled, using btnOpacity as alpha and hiding buttons beyond the palette.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaintModePanel : MonoBehaviour
{
	public GameObject[] buttons;
	[Range (0f, 1f)]
	public float btnOpacity;
	public ColorSetting colorSettings;

	void OnEnable ()
	{
		colorSettings = GameObject.Find ("ColorSettings").GetComponent<ColorSetting> ();
		Color c;
		for (int i = 0; i < buttons.Length; i++) {
			if (i < colorSettings.carColors.Length) {
				buttons [i].SetActive (true);
				c = colorSettings.carColors [i];
				c.a = btnOpacity;
				buttons [i].GetComponent<Image> ().color = c;
			} else {
				buttons [i].SetActive (false);
			}
		}
	}
}
