/*
 * One subject entry in the search bar. It blinks between two colors until clicked. A click types
 * its text into the search field letter by letter, disables the search button while typing, and
 * records this entry as the subject to search. Each instance sets its own tutorial flag in Start,
 * so every entry shows tutorial step 12 after its first typing.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SubjectDisplayer : MonoBehaviour, IPointerClickHandler
{
    public TMP_Text displayedText;
    public Subject subject;
    private bool tutorialMode;
    private void Start()
    {
        tutorialMode = true;
    }

    private bool shouldBlink;

    private bool isTyping;

    //Used for typing effect
    public float typingSpeed = 0.05f;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored while typing, and when the field already holds this text, so a
        // repeated click does not retype it.
        if (GameManager.instance.searchEngine.searchFieldText.text == displayedText.text || isTyping)
            return;
        shouldBlink = false;
        displayedText.color = Color.white;
        GameManager.instance.searchEngine.caretController.StopBlinking();
        GameManager.instance.searchEngine.searchFieldText.text = "";
        // Another entry still typing stops, so only this entry's letters go into the field.
        if (GameManager.instance.clickedSubject != null && GameManager.instance.clickedSubject.isTyping)
        {
            GameManager.instance.clickedSubject.StopAllCoroutines();
            GameManager.instance.clickedSubject.isTyping = false;
            GameManager.instance.clickedSubject.sound.Stop();
        }
        GameManager.instance.clickedSubject = this;
        StartCoroutine(TypeText(displayedText.text));//The subjects float across the search engine
    }

    public AudioSource sound;

    IEnumerator TypeText(string text)//Typing effect
    {
        isTyping = true;
        sound.Play();
        // Disabling search until the last letter keeps DisplayLinks from running on half-typed
        // text. At the default 0.05 s per letter, a 12-letter subject takes about 0.6 s.
        GameManager.instance.searchEngine.searchButton.interactable = false;
        for (int letter = 0; letter < text.Length; letter++)
        {
            GameManager.instance.searchEngine.searchFieldText.color = Color.white;
            GameManager.instance.searchEngine.searchFieldText.text += text[letter];
            yield return new WaitForSeconds(typingSpeed);
        }

        if (tutorialMode)
        {
            GameManager.instance.tutorialManager.DisplaySpeechBubble(12);
            GameManager.instance.TutorialNextPanel.Invoke(12);
            tutorialMode = false;
        }

        isTyping = false;
        sound.Stop();
        GameManager.instance.searchEngine.searchButton.interactable = true;
    }

    //Colors for blinking effect
    public Color color1;
    public Color color2;
    public float transitionDuration = 1.0f;

    private float elapsedTime;
    private bool switchingColors = false;

    //Made with the help of https://stackoverflow.com/questions/72372049/how-to-smoothly-transition-between-2-colors-via-lerpunclamped-in-unity-3d
    private void Update()
    {
        if (shouldBlink)
        {
            elapsedTime += Time.deltaTime;

            // Every transitionDuration the two public color fields swap places. The lerp below
            // then runs the other way each period, so the text pulses back and forth.
            if (elapsedTime >= transitionDuration)
            {
                (color2, color1) = (color1, color2);//https://stackoverflow.com/questions/143552/comparing-reveal-or-swap-the-contents-of-variables
                elapsedTime = 0;
                // Stays false until the first swap, so the text keeps its color for the first
                // period.
                switchingColors = true;
            }

            if (switchingColors)//Smooth transition using Lerp https://docs.unity3d.com/ScriptReference/Vector3.LerpUnclamped.html
            {
                // The fraction of the current period, from 0 toward 1. With the 1 s default, 0.5 s
                // after a swap the color is halfway between the two.
                float value = elapsedTime / transitionDuration;
                displayedText.color = Color.LerpUnclamped(color1, color2, value);
            }
        }
    }

    public void StopBlinking()
    {
        shouldBlink = false;
    }

    public void StartBlinking()
    {
        shouldBlink = true;
    }
}
