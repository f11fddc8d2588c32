/*
 * Drives a "more games" panel whose slider bounces back and forth along its local x axis, and
 * opens a store page for whichever app button is pressed. Update does the movement each frame
 * while moveSlider is set, and OnBtnApp is the button handler that maps a button index to an entry
 * in appBundleIdentifier.
 */
using UnityEngine;

public class MoreGamesGui : MonoBehaviour
{
    public bool moveSlider;
    public Transform slider;
    public float leftSliderLimit;
    public float rightSliderLimit;
    public GameObject[] buttons;
    public float sliderSpeed = 1;
    /// <summary>
    /// Indexed by the int passed to OnBtnApp, so each button's index must match the position of its
    /// identifier here.
    /// </summary>
    public string[] appBundleIdentifier;

    /// <summary>
    /// Current travel direction; false means heading toward negative x, so the slider starts by
    /// moving left.
    /// </summary>
    private bool moveToRight;

    void Start()
    {
    }

    void Update()
    {
        if (moveSlider)
        {
            Vector3 direction = Vector3.zero;

            // Moving left until local x drops to rightSliderLimit, then moving right until it
            // reaches leftSliderLimit, so rightSliderLimit is the lower x bound and
            // leftSliderLimit the upper one.
            if (!moveToRight)
            {
                direction = Vector3.left;

                if(slider.localPosition.x <= rightSliderLimit)
                {
                    moveToRight = true;
                }
            }
            else
            {
                direction = Vector3.right;

                if(slider.localPosition.x >= leftSliderLimit)
                {
                    moveToRight = false;
                }
            }

            // Translate works in local space by default, and scaling by deltaTime makes
            // sliderSpeed a units-per-second rate.
            slider.Translate(direction * Time.deltaTime * sliderSpeed);
        }
    }

    public void OnBtnApp(int index)
    {
        if (index < appBundleIdentifier.Length)
        {
            if (appBundleIdentifier[index] != string.Empty && !appBundleIdentifier[index].Equals(string.Empty))
            {
                // The identifier is appended as the id query value of the Google Play details
                // page.
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + appBundleIdentifier[index]);
            }
            else
            {
                Debug.Log("Google Play Game Link not defined");
            }
        }
        else
            Debug.Log("Something Wrong");
    }
}
