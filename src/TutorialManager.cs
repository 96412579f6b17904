/*
 * Shows a tutorial speech bubble chosen by its array index.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public GameObject[] speechBubbles;

    public void DisplaySpeechBubble(int index)
    {
        speechBubbles[index].SetActive(true);
    }
}
