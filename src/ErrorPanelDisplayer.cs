/*
 * Puts a given error message into the panel's text field.
 */
using TMPro;
using UnityEngine;

public class ErrorPanelDisplayer : MonoBehaviour
{
    public TMP_Text errorMessage;
    public AudioSource sound;

    public void DisplayErrorMessage(string message)
    {
        errorMessage.text = message;
    }
}
