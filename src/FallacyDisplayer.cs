/*
 * One fallacy card in the UI. Clicking it while the mouse icon holds a sentence checks whether
 * that sentence's fallacy type matches this card's type. A match records the sentence in
 * GameManager's shared lists, colours it in the displayed article and opens the search engine on
 * its subject. A mismatch removes ten seconds from the timer and shows a cross icon for half a
 * second. Hovering outlines the card, shows its description and reports hover time, and leaving is
 * delayed by 0.1 seconds so that a quick re-entry keeps the outline.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FallacyDisplayer : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// The only fallacy this card accepts; it is compared with the held sentence's FallacyType on
    /// click and sent with hover events.
    /// </summary>
    public FallacyType fallacyType;
    public Color assignedColor;
    public FallacyDescriptionDisplayer fallacyDescriptionDisplayer;

    /// <summary>
    /// Shown on hover in the description panel, with the enum name of fallacyType as its heading.
    /// </summary>
    [TextArea(15, 20)]
    public string description;
    public Image outline;
    /// <summary>
    /// Running total of seconds spent over this card, never reset here; since the hover event fires
    /// on entry, it reports the time from earlier hovers only, e.g. 0 on the first entry and about
    /// 1.6 after one 1.5 second hover.
    /// </summary>
    private float hoverTime;

    public AudioSource feedbackAudio;

    /// <summary>
    /// Per card: the tutorial step 4 panel is shown only on this card's first correct match.
    /// </summary>
    bool tutorialMode;

    private void Start()
    {
        tutorialMode = true;
        outline.enabled = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The sentence picked up earlier in an article view; GameManager holds it as the shared
        // state between that view and this card.
        Sentence clickedSentence = GameManager.instance.clickedSentence;
        int index = GameManager.instance.levelIndex;
        // Finds the current level's article that contains the sentence, for the assignment event;
        // Find gives null if no article holds it.
        Article currentArticle = GameManager.instance.levels[index].articles.Find(article => article.sentences.Contains(clickedSentence));
        // Clicks with nothing held do nothing.
        if (GameManager.instance.mouseIcon.hasItem == true)
        {
            // A sentence that was already assigned drops to the wrong-answer branch even when the
            // type matches, so assigning it twice costs time.
            if (clickedSentence.FallacyType.Equals(fallacyType) && !GameManager.instance.sentencesAssignedToFallacies.Contains(clickedSentence))
            {
                if (tutorialMode)
                {
                    GameManager.instance.tutorialManager.DisplaySpeechBubble(4);
                    GameManager.instance.TutorialNextPanel.Invoke(4);
                    tutorialMode = false;
                }
                Debug.Log("Correct!");
                GameManager.instance.SentenceAssignedToFallacy.Invoke(currentArticle, clickedSentence, clickedSentence.FallacyType, true);
                feedbackAudio.Play();
                // Ends the carry before the sentence is recorded; the two lists below are filled
                // together, object and GUID.
                GameManager.instance.mouseIcon.hasItem = false;
                GameManager.instance.mouseIcon.RemoveMouseIcon();
                GameManager.instance.sentencesAssignedToFallacies.Add(GameManager.instance.clickedSentence);
                GameManager.instance.sentencesAssignedToFallaciesGuids.Add(GameManager.instance.clickedSentence.GUID);

                // Replace matches by text, so every occurrence of the sentence's text in the
                // displayed article gets wrapped in the colour tag.
                GameManager.instance.articleManager.currentArticleBeingDisplayed.displayText.text = GameManager.instance.articleManager.currentArticleBeingDisplayed.displayText.text.Replace(clickedSentence.text, "<color=#7B2E43>" + clickedSentence.text + "</color>");
                GameManager.instance.searchEngine.gameObject.SetActive(true);
                GameManager.instance.searchEngine.url.text = "https://www.cawcawgo.com";
                // Keeps the subject list free of duplicates.
                if (!GameManager.instance.truthBase.subjects.Contains(GameManager.instance.clickedSentence.subject))
                {
                    GameManager.instance.truthBase.subjects.Add(GameManager.instance.clickedSentence.subject);
                }
                GameManager.instance.searchEngine.ShowSubjects(GameManager.instance.clickedSentence.subject);
                // Rebuilds the full truth-base text from every subject, each followed by a
                // newline, e.g. descriptions A and B give "A\nB\n".
                var entireList = "";
                foreach (Subject subject in GameManager.instance.truthBase.subjects)
                {
                    entireList = entireList + subject.subjectDescription + "\n";
                }
                GameManager.instance.truthBase.Setup(entireList);
                GameManager.instance.searchEngine.caretController.shouldBlink = true;
                
                // Returning here skips the wrong-answer penalty below.
                return;
            }
            // Wrong type or repeated sentence: ten seconds come off the remaining time.
            GameManager.instance.timer.TimeLeft -= 10;
            // ChangeIcon also sets hasItem to true, so the sentence stays held after a wrong
            // guess; the coroutine swaps back to the default sprite after 0.5 seconds.
            GameManager.instance.mouseIcon.ChangeIcon(GameManager.instance.mouseIcon.crossSprite);
            StartCoroutine(WaitHalfASecond());
            GameManager.instance.tutorialManager.DisplaySpeechBubble(11);
            GameManager.instance.TutorialNextPanel.Invoke(11);
            GameManager.instance.SentenceAssignedToFallacy.Invoke(currentArticle, clickedSentence, clickedSentence.FallacyType, false);
        }
    }

    bool isHovering;
    bool delayExit;

    IEnumerator WaitHalfASecond()
    {
        yield return new WaitForSeconds(0.5f);
        GameManager.instance.mouseIcon.ChangeIcon(GameManager.instance.mouseIcon.defaultImage);

    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        isHovering = true;
        // Setting delayExit makes any DelayedExit still waiting from a recent exit leave the
        // outline on.
        delayExit = true;
        outline.enabled = true;
        
        // GetComponent returns this same component here, so both lines read this card's own
        // fallacyType.
        GameManager.instance.PlayerHoversOverFallacy.Invoke(gameObject.GetComponent<FallacyDisplayer>().fallacyType, hoverTime);
        var fallacyName = gameObject.GetComponent<FallacyDisplayer>().fallacyType.ToString();
        fallacyDescriptionDisplayer.ShowDescription(fallacyName, description);

    }
    IEnumerator DelayedExit()
    {
        yield return new WaitForSeconds(0.1f);
        // A pointer that came back within the 0.1 seconds set delayExit again, so the outline stays.
        if (delayExit == false)
        {
            isHovering = false;
            outline.enabled = false;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Clears delayExit first so that the coroutine hides the outline unless the pointer
        // re-enters within 0.1 seconds.
        delayExit = false;
        StartCoroutine(DelayedExit());
        
    }

    public enum FallacyIcon { AdHominem, Bandwagon, Black0rWhite, FalseCause, PersonalIncredulity, TexasSharpshooter, SlipperySlope };

    private void Update()
    {
        if (isHovering)
        {
            // Counts time only between entry and the end of the delayed exit.
            hoverTime += Time.deltaTime;
            
        }
    }

}
