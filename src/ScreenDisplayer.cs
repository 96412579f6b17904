/*
 * Holds the text fields of an information screen (title, time, text, score, points lost and points
 * missed) and hides the screen when CloseScreen is called.
 */
using TMPro;
using UnityEngine;

public class ScreenDisplayer : MonoBehaviour
{
    public TMP_Text displayTime;
    public TMP_Text displayText;
    public TMP_Text pointsLost;
    public TMP_Text score;
    public TMP_Text pointsMissed;
    public TMP_Text title;
    public void CloseScreen()
    {
        gameObject.SetActive(false);
    }
}
