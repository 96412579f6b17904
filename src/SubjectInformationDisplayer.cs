/*
 * Shows a subject description in a text field and clears it to empty.
 */
using UnityEngine;
using TMPro;
public class SubjectInformationDisplayer : MonoBehaviour
{
    public TMP_Text displayText;

    public void DisplayText(string description)
    {
        displayText.text = description;
    }

    public void DeleteText()
    {
        displayText.text = "";
    }
}
