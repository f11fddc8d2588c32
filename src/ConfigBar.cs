using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws one stat as three bar images scaled to percentages of this bar's width, where 100 fills
/// the whole bar.
/// </summary>
public class ConfigBar : MonoBehaviour
{
	public int maxValue, curValue, nxtValue;
	public Image maxValueImg, curValueImg, nxtValueImg;
	private Image barImg;
	// Read at each call, since the garage sets the values before this bar's Start has run.
	private float width { get { return GetComponent<RectTransform> ().sizeDelta.x; } }
	// Start is called before the first frame update
	void Start ()
	{
		barImg = GetComponent<Image> ();
	}

	public void SetMaxValue (int value)
	{
		maxValue = value;
		// The value is a percent of the bar width; for example, a 200-wide bar with maxValue 80
		// puts the marker at x = 160.
		float scaled = width * maxValue * 0.01f;
		// The max marker is moved along the bar rather than resized, unlike the current and next
		// fills.
		Vector3 sz = maxValueImg.gameObject.GetComponent<RectTransform> ().anchoredPosition;
		sz.x = scaled;
		maxValueImg.gameObject.GetComponent<RectTransform> ().anchoredPosition = sz;
	}

	public void SetCurValue (int value)
	{
		curValue = value;
		float scaled = width * curValue * 0.01f;
		Vector3 sz = curValueImg.gameObject.GetComponent<RectTransform> ().sizeDelta;
		sz.x = scaled;
		curValueImg.gameObject.GetComponent<RectTransform> ().sizeDelta = sz;
	}

	public void SetNxtValue (int value)
	{
		nxtValue = value;
		float scaled = width * nxtValue * 0.01f;
		Vector3 sz = nxtValueImg.gameObject.GetComponent<RectTransform> ().sizeDelta;
		sz.x = scaled;
		nxtValueImg.gameObject.GetComponent<RectTransform> ().sizeDelta = sz;
	}
}
