/*
 * Freezes the game as soon as this component wakes by stopping scaled time and all audio; nothing
 * here resumes them.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    void Awake()
    {
        Time.timeScale = 0;
        AudioListener.pause = true;
    }

    void Update()
    {
    }
}
