/*
 * Takes a new player through accelerate, brake and steer steps. Each coroutine shows a hint, slows
 * or pauses time, and sets curStep. The matching input method acts only in that step: it unpauses,
 * shows a reward, starts the next coroutine and sets curStep to Zero so repeated presses do
 * nothing. Going to the garage writes "Learned", and after that the garage no longer sends the
 * player here.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour {
    
    public GameObject[] hints;
    public GameObject arrowLeft;
    public GameObject arrowRight;
    
    public GameObject[] rewards;
    
    public GameObject btnToGarage;
    
    public GameObject brokenGlass;
    
    public GameObject background;
    
    string garageSceneName = "garage2";
    
    bool waitAccelButtonPress;
    bool waitBrakeButtonPress;
    
    /// <summary>
    /// Step.Zero and Step.Hi match no input method, so presses between steps are ignored.
    /// </summary>
    Step curStep;
    
    void Start()
    {
        StartCoroutine("ShowStepAccel");
    }
    
    IEnumerator ShowStepAccel()
    {
        // WaitForSeconds counts scaled time, so each coroutine pauses only after its last wait; a
        // wait started with timeScale at 0 would never end.
        yield return new WaitForSeconds(1);
        
        curStep = Step.Hi;
        ShowHint(0);
        
        yield return new WaitForSeconds(2.5f);
        
        ShowHint(1);
        arrowRight.SetActive(true);
        
        Pause();
        
        curStep = Step.Accel;
    }
    
    public void AccelPressed()
    {
        if (curStep == Step.Accel)
        {
            Unpause();
            
            arrowRight.SetActive(false);
            HideHint();
            ShowReward(0);
            
            StartCoroutine("ShowStepBrake");
            
            curStep = Step.Zero;
        }
    }
    
    IEnumerator ShowStepBrake()
    {
        yield return new WaitForSeconds(2);
        HideReward();
        
        yield return new WaitForSeconds(1);
        
        ShowHint(2);
        arrowLeft.SetActive(true);
        
        Pause();
        
        curStep = Step.Brake;
    }
    
    public void BrakePressed()
    {
        if (curStep == Step.Brake)
        {
            Unpause();
            
            arrowLeft.SetActive(false);
            HideHint();
            ShowReward(1);
            
            StartCoroutine("ShowStepHandling");
            
            curStep = Step.Zero;
        }
    }
    
    IEnumerator ShowStepHandling()
    {
        yield return new WaitForSeconds(2);
        HideReward();
        
        yield return new WaitForSeconds(1);
        
        ShowHint(3);
        
        yield return new WaitForSeconds(1);
        // Time slows to almost zero rather than stopping for the steering step.
        Time.timeScale = 0.0001f;
        
        curStep = Step.Handling;   
    }
    
    public void SteerRotate()
    {
        if (curStep == Step.Handling)
        {
            Unpause();
            
            HideHint();
            ShowReward(2);
            
            StartCoroutine("ShowStepFinished");
            
            curStep = Step.Zero; 
        }
    }
    
    IEnumerator ShowStepFinished()
    {
        yield return new WaitForSeconds(2);
        HideReward();
        
        // After the steering reward the player drives for 25 s before the final hint. Two seconds
        // later the game pauses and the garage button and background appear.
        yield return new WaitForSeconds(25);
        
        ShowHint(4);
     
        yield return new WaitForSeconds(2);
        
        Pause(); 
     
        btnToGarage.SetActive(true);
        
        background.SetActive(true);
    }
    
    /// <summary>
    /// Ends the tutorial at once with the final hint, broken glass and the garage button, without
    /// pausing time.
    /// </summary>
    public void ShowFinished()
    {
        ShowHint(4);
        
        brokenGlass.SetActive(true);
        
        btnToGarage.SetActive(true);
     
        background.SetActive(true);
    }
    
    
    /// <summary>
    /// Shows every entry that is the same object as hints[index] and hides the rest; an index
    /// outside the array throws.
    /// </summary>
    public void ShowHint(int index)
    {
        foreach(GameObject hint in hints)
        {
            if(hint == hints[index])
                hint.SetActive(true);
            else
                hint.SetActive(false);
        }
    }
    
    public void ShowReward(int index)
    {
        foreach(GameObject reward in rewards)
        {
            if(reward == rewards[index])
                reward.SetActive(true);
            else
                reward.SetActive(false);
        }
    }
    
    void HideHint()
    {
        foreach(GameObject hint in hints)
        {            
            hint.SetActive(false);
        }
    }
    
    void HideReward()
    {
        foreach(GameObject reward in rewards)
        {            
            reward.SetActive(false);
        }
    }
    
    void Pause()
    {
        Time.timeScale = 0;
    }
    
    void Unpause()
    {
        Time.timeScale = 1;        
    }
    
    /// <summary>
    /// Time scale is restored first because it carries over into the loaded scene. The "Learned"
    /// key makes GarageController.LoadNextLevel go straight to nextScene.
    /// </summary>
    public void OnBtnToGarage()
    {
        Unpause();
        PlayerPrefs.SetInt("Learned", 1);
        SceneManager.LoadScene(garageSceneName);
    }
}
