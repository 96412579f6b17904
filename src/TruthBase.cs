/*
 * Holds the sentences the player drops into the notebook and turns them into the end-of-level
 * table and score. OnPointerClick adds the sentence carried by the mouse icon, records its
 * article, spawns a display row and raises PlayerAddedSentenceToTruthBase. At the end,
 * FillOutTable builds the table rows and raises EndPanelOpened, and CollectPoints appends counts
 * and the score to the end-screen labels that DeleteTableContent resets. ResetTruthBase clears the
 * lists and counters for a restart; the counters only grow between resets.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TruthBase : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Sentences in the order the player added them; duplicates are refused in OnPointerClick, and
    /// scoring and the end table read this list.
    /// </summary>
    public List<Sentence> sentenceAddedToTruthBase = new List<Sentence>();

    /// <summary>
    /// Filled only by CompareTruth, pairing each picked true sentence with the level article that
    /// contains it.
    /// </summary>
    public List<Tuple<Article, Sentence>> correctAnswers = new List<Tuple<Article, Sentence>>();
    public List<Tuple<Article, Sentence>> sentencesWithArticlesAddedToTruthBase = new List<Tuple<Article, Sentence>>();

    public List<Subject> subjects = new List<Subject>();

    public SubjectInformationDisplayer subjectInformationDisplayer;

    public List<Sentence> playerTruthCollection;
    public List<Sentence> pickedSentencesWhichAreTrue;
    /// <summary>
    /// Rebuilt in FillOutTable as every true and relevant sentence in GameManager.dictionary.
    /// </summary>
    private List<Sentence> LevelTruthSentences = new List<Sentence>();
    public EndScreenEntry endScreenRowPrefab;
    public GameObject parent;
    public TMPro.TMP_Text displayText;
    public TMPro.TMP_Text title;
    public Button trashButton;

    public bool doesColorChangeOnHover = true;
    /// <summary>
    /// The same blue as the #3C78FF tag put in front of article titles in OnPointerClick.
    /// </summary>
    public Color hoverColor = new Color(60.0f / 255.0f, 120.0f / 255.0f, 255.0f / 255.0f);


    public TruthBaseDisplayText displayTextPrefab;
    public GameObject displayTextPrefabParent;

    [HideInInspector] public int amountOfCorrectProofs;
    public int amountOfIncorrectProofs;
    public int amountOfSentencesCorrectlyAssignedToFallacies;
    public int missingFactsOrFallacies;
    public int score;
    /// <summary>
    /// A value of -1 means no link is highlighted, which isLinkHighlighted reports.
    /// </summary>
    private int pCurrentLink = -1;
    public Color articleColor;
    public Color clickedColor;
    public int amountOfCorrectSentences; // how many correct facts were assigned correctly
    public bool isLinkHighlighted { get { return pCurrentLink != -1; } }

    /// <summary>
    /// Lets the tutorial step in OnPointerClick fire once; Start sets it and the first qualifying
    /// click clears it.
    /// </summary>
    bool tutorialMode;

    public RectTransform rect;

    void Start()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        tutorialMode = true;
    }

    public void ResetTruthBase() {
        //clears all lists etc. needed to evaluate relevant facts and to restart the level
        playerTruthCollection.Clear();
        sentenceAddedToTruthBase.Clear();
        pickedSentencesWhichAreTrue.Clear();
        correctAnswers.Clear();
        sentencesWithArticlesAddedToTruthBase.Clear();
        amountOfCorrectProofs = 0;
        amountOfIncorrectProofs = 0;
        score = 0;
        missingFactsOrFallacies = 0;
        amountOfCorrectSentences = 0;
        title.text = "";

        subjects.Clear();
        subjectInformationDisplayer.DeleteText();

        foreach (Transform child in displayTextPrefabParent.transform)
        {
            // Keeps the child named SubjectInformation; Destroy takes effect at the end of the
            // frame, so the other children still exist until then.
            if(child.gameObject.name != "SubjectInformation") Destroy(child.gameObject);
        }
    }

    public void CollectPoints()
    {
        // Counts below are added to, not assigned, so without ResetTruthBase between calls a
        // second call counts every sentence again; only the fallacy count is reassigned here.
        amountOfSentencesCorrectlyAssignedToFallacies = GameManager.instance.sentencesAssignedToFallacies.Count;
        foreach (Sentence sentence in sentenceAddedToTruthBase)
        {
            // A true sentence earns one point, and one more if it is also relevant; any false
            // sentence adds one to the incorrect count, relevant or not.
            if (sentence.isTrue)
            {
                amountOfCorrectProofs += 1;
                if (sentence.isRelevantFact)
                {
                    amountOfCorrectProofs += 1;
                }
            }
            else
            {
                amountOfIncorrectProofs += 1;
            }
        }
        // Example: 2 true relevant facts (4), 1 fallacy and 1 false sentence give 4 + 1 - 1 = 4.
        score = amountOfCorrectProofs + amountOfSentencesCorrectlyAssignedToFallacies -
                        amountOfIncorrectProofs;

        // Values are appended on a new line after the label text that DeleteTableContent sets, so
        // that must run first or the numbers pile up.
        GameManager.instance.screenDisplayer.pointsLost.text += "\n" + amountOfIncorrectProofs;
        GameManager.instance.screenDisplayer.score.text += "\n" + score;

        // Added after the score text is written, so the field ends up higher than the shown score
        // by the fallacy count: a shown 4 with 1 fallacy keeps 5.
        score += amountOfSentencesCorrectlyAssignedToFallacies;

        GameManager.instance.screenDisplayer.displayTime.text += "\n" + GameManager.instance.timer.TimerText.text;

        GameManager.instance.screenDisplayer.pointsMissed.text += "\n" + missingFactsOrFallacies;


    }
    public void FillOutTable()
    {
        // With an empty notebook this returns early, so EndPanelOpened is not raised and
        // missingFactsOrFallacies keeps the value that ResetTruthBase left.
        if (sentenceAddedToTruthBase.Count == 0) {
            GameManager.instance.screenDisplayer.displayText.gameObject.SetActive(true);
            GameManager.instance.screenDisplayer.displayText.text = "You have not added any sentences to the truth base! :o";
            return;
        }

        // Rows go in this order: notebook sentences, assigned fallacy sentences, unfound
        // fallacies, then missed facts; each row's look is left to EndScreenEntry.
        foreach (Sentence sentence in sentenceAddedToTruthBase)
        {
            EndScreenEntry row = Instantiate<EndScreenEntry>(endScreenRowPrefab, parent.transform);
            row.DisplayCellContent(sentence);

        }

        // add sentences which had been assigned to fallacies
        foreach (Sentence sentence in GameManager.instance.sentencesAssignedToFallacies)
        {
            EndScreenEntry row = Instantiate<EndScreenEntry>(endScreenRowPrefab, parent.transform);
            row.DisplayCellContent(sentence);
        }

        // Fallacy sentences are matched by GUID, while missed facts below are matched with Except
        // on the Sentence objects.
        List<string> sentenceAssignedToFallaciesGuids = GameManager.instance.sentencesAssignedToFallacies.Select(sentence => sentence.GUID).ToList();

        LevelTruthSentences = GameManager.dictionary.Values.Where(sentence => sentence.isTrue && sentence.isRelevantFact).ToList();
        // Except also drops duplicates and compares with Sentence's default equality.
        List<Sentence> playerTableContentMissed = LevelTruthSentences.Except(sentenceAddedToTruthBase).ToList();
        // A sentence needs a fallacy when its FallacyType is anything but Nothing; those whose
        // GUID the player never assigned end up here.
        List<Sentence> fallaciesNotFilled = GameManager.dictionary.Values.Where(sentence => sentence.FallacyType != FallacyType.Nothing && !sentenceAssignedToFallaciesGuids.Contains(sentence.GUID)).ToList();

        foreach (Sentence sentence in fallaciesNotFilled)
        {
            EndScreenEntry row = Instantiate<EndScreenEntry>(endScreenRowPrefab, parent.transform);
            row.DisplayCellContent(sentence);
        }

        // Example: 3 relevant true facts of which the player added 2, plus 2 fallacies with 1
        // assigned, give 1 + 1 = 2.
        missingFactsOrFallacies = playerTableContentMissed.Count + fallaciesNotFilled.Count;

        foreach (Sentence sentence in playerTableContentMissed)
        {
            EndScreenEntry row = Instantiate<EndScreenEntry>(endScreenRowPrefab, parent.transform);
            row.DisplayCellContent(sentence);
        }

        // Only missed facts are sent as the unassigned list; unfound fallacies count in
        // missingFactsOrFallacies but are not sent.
        List<string> missedGuids = playerTableContentMissed.Select(sentence => sentence.GUID).ToList();

        // Overwrites whatever CompareTruth left here; in this method it means notebook sentences
        // that are true, relevant or not.
        pickedSentencesWhichAreTrue = sentenceAddedToTruthBase.Where(sentence => sentence.isTrue).ToList();
        List<Sentence> falsePickedSentences = sentenceAddedToTruthBase.Except(pickedSentencesWhichAreTrue).ToList();

        List<string> incorrectlyAssignedGuids = falsePickedSentences.Select(sentence => sentence.GUID).ToList();

        List<string> correctlyAssignedGuids = pickedSentencesWhichAreTrue.Select(sentence => sentence.GUID).ToList();

        // Tracking listens to this event and logs the lists with its own score.
        GameManager.instance.EndPanelOpened.Invoke(DateTime.UtcNow ,correctlyAssignedGuids, incorrectlyAssignedGuids, missedGuids);

        // Rebuilds the table layout now so the newly spawned rows are sized before the next draw.
        LayoutRebuilder.ForceRebuildLayoutImmediate(parent.GetComponent<RectTransform>());

        
    }


    public void DeleteTableContent()
    {
        foreach (Transform child in parent.transform)
        {
            // The child named DisplayText is kept; every other child, such as the rows spawned by
            // FillOutTable, is destroyed.
            if (child.gameObject.name != "DisplayText") Destroy(child.gameObject);
        }

        // Labels go back to bare headings so CollectPoints can append this level's values on new
        // lines.
        GameManager.instance.screenDisplayer.pointsMissed.text = "Fallacies/ Facts missed: ";
        GameManager.instance.screenDisplayer.pointsLost.text = "Points Lost: ";
        GameManager.instance.screenDisplayer.score.text = "Score: ";
        GameManager.instance.screenDisplayer.displayTime.text = "Time ";

        GameManager.instance.screenDisplayer.displayText.gameObject.SetActive(false);
    }

    public void Setup(string description)
    {
        subjectInformationDisplayer.DisplayText(description);
        // Level indices 0 to 4 each pick a fixed file name; any other index leaves the title as it
        // was, which is empty after ResetTruthBase.
        switch (GameManager.instance.levelIndex)
        {
            case 0:
                title.text = "Sleeping with Wet Hair.txt";
                break;
            case 1: 
                title.text = "Earth Is Round.txt";
                break;
            case 2: 
                title.text = "Climate Change is Real.txt";
                break;
            case 3:
                title.text = "Albert Einstein.txt";
                break;
            case 4:
                title.text = "Mental Health.txt";
                break;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
            Sentence clickedSentence = GameManager.instance.clickedSentence;

            // This check runs before the right-button return, so a right click while carrying an
            // item also advances the tutorial to panel 9, once.
            if (tutorialMode && GameManager.instance.tutorialManager.gameObject.activeSelf
                && GameManager.instance.mouseIcon.hasItem)
            {
                GameManager.instance.tutorialManager.DisplaySpeechBubble(9);
                GameManager.instance.TutorialNextPanel.Invoke(9);
                tutorialMode = false;
            }

            if (eventData.button == PointerEventData.InputButton.Right) return;

            // With no item on the mouse icon, neither branch runs and the click does nothing.
            if (GameManager.instance.mouseIcon.hasItem && sentenceAddedToTruthBase.Contains(clickedSentence))
            {
                GameManager.instance.errorPanelDisplayer.gameObject.SetActive(true);
                GameManager.instance.errorPanelDisplayer.DisplayErrorMessage("You already added this sentence to the truth base ;) ");
                GameManager.instance.errorPanelDisplayer.sound.Play();
            }

            else if (GameManager.instance.mouseIcon.hasItem && !sentenceAddedToTruthBase.Contains(clickedSentence))
            {

                sentenceAddedToTruthBase.Add(clickedSentence);


                int index = GameManager.instance.levelIndex;

                // The sentence must belong to an article of the current level; otherwise Find
                // returns null and reading its title throws.
                Article articleOfSentence = GameManager.instance.levels[index].articles.Find(article => article.sentences.Contains(clickedSentence));

                TruthBaseDisplayText content = Instantiate<TruthBaseDisplayText>(displayTextPrefab, displayTextPrefabParent.transform);

                // The color tag opened in the title line is closed at the start of the body text.
                content.articleTitle.text = "<color=#3C78FF>Article: " + articleOfSentence.title + " - ";
                content.displayText.text = "</color><br>" + clickedSentence.text + "\n";
                content.displayedSentence = clickedSentence;
                sentencesWithArticlesAddedToTruthBase.Add(new Tuple<Article, Sentence>(articleOfSentence, clickedSentence));

                // Clearing the carried item stops the next click from adding the same sentence
                // again or hitting the duplicate message.
                GameManager.instance.mouseIcon.hasItem = false;
                GameManager.instance.mouseIcon.RemoveMouseIcon();

                // Raised after the sentence is stored, so Tracking logs it as added, noting
                // whether it was true or relevant.
                GameManager.instance.PlayerAddedSentenceToTruthBase.Invoke(articleOfSentence, clickedSentence);

            }
        }


    public void CompareTruth()
    {
        // Scores playerTruthCollection, a separate list from the one that notebook clicks fill.
        List<Sentence> levelTruthSentences = GameManager.dictionary.Values.Where(sentence => sentence.isTrue).ToList();

        List<Sentence> playerPickedSentencesWhichAreTrue = playerTruthCollection.Where(sentence => sentence.isTrue).ToList();

        amountOfCorrectSentences = levelTruthSentences.Intersect(playerPickedSentencesWhichAreTrue).Count();

        pickedSentencesWhichAreTrue = levelTruthSentences.Intersect(playerPickedSentencesWhichAreTrue).ToList();

        // Unlike CollectPoints, a true sentence that is not relevant counts as incorrect here.
        // Example from zero counters: 3 true picks, 2 of them relevant, give 2 - 1 = 1.
        for (int i = 0; i < pickedSentencesWhichAreTrue.Count; i++)
        {
            if (pickedSentencesWhichAreTrue[i].isRelevantFact)
            {
                amountOfCorrectProofs += 1;
            }
            else
            {
                amountOfIncorrectProofs += 1;
            }

            int index = GameManager.instance.levelIndex;

            Article articleOfSentence = GameManager.instance.levels[index].articles.Find(article => article.sentences.Contains(pickedSentencesWhichAreTrue[i]));

            correctAnswers.Add(new Tuple<Article, Sentence>(articleOfSentence, pickedSentencesWhichAreTrue[i]));

        }
        // The score is assigned rather than added, but the two counters keep growing across calls
        // until ResetTruthBase.
        score = amountOfCorrectProofs - amountOfIncorrectProofs;
    }
}
