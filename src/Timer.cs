/*
 * Level countdown. SetTimer or StartTimer turn it on, and Update subtracts frame time and redraws
 * the minutes and seconds. On reaching zero it ends the level through GameManager once, guarded by
 * endLevelPanelDisplayed. StopTime pauses without changing the remaining time.
 */
using TMPro;
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour
{
    public float TimeLeft;
    public bool TimerOn = false;

    public TMP_Text TimerText;

    private Coroutine blinkingCoroutine;

    /// <summary>
    /// Only set to true in this class. While it is true, running out of time ends nothing.
    /// </summary>
    public bool endLevelPanelDisplayed = false;

    public GameObject InfoScreen;
    public void StopTime()
    {
        TimerOn = false;
    }
    public void ResetTimer()
    {
        // Default of 600 seconds, ten minutes, though the text reads 00:00 until the next redraw.
        TimeLeft = 600;
        TimerOn = false;
        TimerText.text = "00:00";
    }
    void Update()
    {
        if (TimerOn)
        {
            if (TimeLeft > 0)
            {
                if (TimeLeft < 10)
                {
                    // Under ten seconds the text turns red; nothing in this class turns it back.
                    TimerText.color = Color.red;
                    if (blinkingCoroutine == null)
                    {
                        blinkingCoroutine = StartCoroutine(BlinkingText());
                    }
                }
                else if (blinkingCoroutine != null)
                {
                    StopCoroutine(blinkingCoroutine);
                    blinkingCoroutine = null;
                }

                TimeLeft -= Time.deltaTime;
                UpdateTimer(TimeLeft);
            }
            else
            {
                Debug.Log("Time is up");
                // Clamped to zero after the last frame's overshoot.
                TimeLeft = 0;
                TimerOn = false;
                if(!endLevelPanelDisplayed)
                {
                    GameManager.instance.OnLevelEnd();
                    GameManager.instance.EndLevelButton.gameObject.SetActive(false);
                    endLevelPanelDisplayed = true;
                }
            }
        }
    }

    public void SetTimer(float time)
    {
        TimeLeft = time;
        TimerOn = true;

        // 125 seconds gives 2 minutes and 5 seconds, shown as 02:05.
        float minutes = Mathf.FloorToInt(TimeLeft / 60);
        float seconds = Mathf.FloorToInt(TimeLeft % 60);
        TimerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    //We made this into a seperate method in case we ever want to add new functioanlity.
    public void UpdateTimer(float currentTime)//Reworked the code https://www.youtube.com/watch?v=ihzg1vTqfOM
    {
        TimeLeft = currentTime;
        // Adds one second for the display only, so 9.3 seconds left reads 00:10 and the last
        // second reads 00:01 rather than 00:00.
        currentTime++;

        float minutes = Mathf.FloorToInt(currentTime / 60);
        float seconds = Mathf.FloorToInt(currentTime % 60);
        TimerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }
    IEnumerator BlinkingText()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void StartTimer()
    {
        TimerOn = true;
    }
}
