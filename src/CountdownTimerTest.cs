/*
 * Runs a 120-second countdown coroutine that logs the remaining time once per second.
 * PauseCountdown flips the global Time.timeScale, and the countdown pauses itself automatically
 * when 60 seconds remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CountdownTimerTest : MonoBehaviour
{
    private int currCountdownValue;
    Coroutine cor;
    bool isActive = true;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartCountdown()
    {
        // A running countdown is stopped first, so only the new one counts.
        if (cor != null)
        {
            StopCoroutine(cor);
        }
        cor = StartCoroutine(StartCountdown(120));
        
    }

    public void PauseCountdown()
    {
        // WaitForSeconds uses scaled time, so at scale 0 this coroutine stops until the next
        // toggle restores 1. The scale also affects everything else in the game.
        isActive = !isActive;
        if (isActive)
        {
            Time.timeScale = 1;
            print("value1");
        }
        else
        {
            Time.timeScale = 0;

            print("value0");
        }
    }

    

    public IEnumerator StartCountdown(int countdownValue)
    {
        currCountdownValue = countdownValue;
        while (currCountdownValue > 0)
        {
            int totalSeconds = currCountdownValue;
            int seconds = totalSeconds % 60;
            int minutes = totalSeconds / 60;
            // Seconds are not zero-padded: 120 logs "2:0" and 65 logs "1:5".
            string time = minutes + ":" + seconds;
            Debug.Log("Countdown: " + time);
            yield return new WaitForSeconds(1.0f);
            currCountdownValue--;
            if(currCountdownValue == 60)
            {
                PauseCountdown();
            }

        }
    }

}
