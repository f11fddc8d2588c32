/*
 * Fades a white full-screen Image in to near opaque and then back out, then loads nextLevelName.
 * Awake starts the fade-in and schedules ShowLogo after showLogoDelay seconds; ShowLogo flips the
 * direction that Update lerps toward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScreenFader : MonoBehaviour
{
    public string nextLevelName;
    public float fadeSpeed = 1.5f;
    public float showLogoDelay = 5f;

    private Color32 colorHidden = new Color32(255, 255, 255, 0);
    /// <summary>
    /// An alpha of 240 of 255 is about 0.94, so the image never becomes fully opaque.
    /// </summary>
    private Color32 colorShown = new Color32(255, 255, 255, 240);
    private Image image;
    /// <summary>
    /// True while fading in; only ShowLogo sets it to false, and nothing sets it back.
    /// </summary>
    private bool  up = true;

    void Awake()
    {
        image = GetComponent<Image>();

        image.color = colorHidden;

        // Invoke runs on scaled time, so a timeScale of 0 would hold the fade-in indefinitely.
        Invoke("ShowLogo", showLogoDelay);
    }

    /// <summary>
    /// After showLogoDelay time colors will be changed
    /// </summary>
    private void ShowLogo()
    {
        up = false;
    }

    void Update()
    {
        // Each frame moves fadeSpeed × Time.deltaTime of the way to the target.
        if (up)
            image.color = Color32.Lerp(image.color, colorShown, fadeSpeed * Time.deltaTime);
        else
        {
            image.color = Color32.Lerp(image.color, colorHidden, fadeSpeed * Time.deltaTime);

            // In float alpha terms, 0.01 equals 2.55 of 255, so the scene loads once the byte
            // alpha falls to 2 or lower.
            if(image.color.a <= 0.01f)
            {
                if(nextLevelName != null && !nextLevelName.Equals(string.Empty))
                    SceneManager.LoadScene(nextLevelName);
            }
        }
    }
}
