/*
 * Runs the mock search page. Clicking a subject calls ShowSubjects, which adds a subject entry to
 * the search bar. Clicking that entry types it into the field and records it as GameManager's
 * clickedSubject, and the search button then calls DisplayLinks. DisplayLinks gathers every
 * article in the current level that has a sentence on that subject, plus the article being read.
 * Each new link joins results that build up across searches until ResetSearchEngine clears them.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class SearchEngine : MonoBehaviour
{
    public TMP_Text displaySearchResultsText;
    public bool doesColorChangeOnHover = true;
    /// <summary>
    /// Maps article GUID to link. Duplicates are checked by link value, so two articles sharing a
    /// link show once.
    /// </summary>
    private Dictionary<string, string> displayedLinks = new();//Contains: [GUID, Article_Link] Is used to prevent duplicate articles being added to the search engine
    /// <summary>
    /// Static, so it is shared by every SearchEngine and kept until ResetSearchEngine clears it.
    /// </summary>
    public static List<Article> articleLinksToBeDisplayed = new();//Contains: [Article]
    /// <summary>
    /// Set in Start and cleared after the first search, so the tutorial steps here fire only for
    /// the first search of this component.
    /// </summary>
    private bool tutorialMode;
    public LinkDisplayer linkPrefab;
    public GameObject linkParent;
    public SubjectDisplayer subjectDisplayPrefab;
    public GameObject subjectParent;
    public TMP_Text searchFieldText;
    public CaretController caretController;
    public TMP_Text url;
    private void Start()
    {
        tutorialMode = true;
    }
    [HideInInspector]
    public List<SubjectDisplayer> subjectsBeingDisplayed;//Tracks subjects the user has clicked
    public Button searchButton;
    public void ShowSubjects(Subject subject)//Displays clicked subjects in search bar with typing animation
    {
        if (tutorialMode)
        {
            GameManager.instance.tutorialManager.DisplaySpeechBubble(2);
            GameManager.instance.TutorialNextPanel.Invoke(2);
        }

        // The article view and search field are reset before the duplicate check, so even a
        // repeated subject closes the article and clears the field.
        GameManager.instance.articleManager.currentArticleBeingDisplayed.gameObject.SetActive(false);
        searchFieldText.text = "|";
        caretController.StartBlinking();

        //checks if the subject the user has clicked is already in the list and displays a warning panel if they have already clicked the subject
        if (subjectsBeingDisplayed.Exists(subjectDisplayer => subjectDisplayer.subject.subjectID == subject.subjectID))
        {
            // A subject whose ID is already shown only raises the warning; no second entry is
            // made.
            GameManager.instance.warningPanel.SetActive(true);
            GameManager.instance.warningPanel.GetComponent<AudioSource>().Play();
            return;
        }

        SubjectDisplayer subjectDisplayer = Instantiate(subjectDisplayPrefab, subjectDisplayPrefab.transform.position, Quaternion.identity, subjectParent.transform);//Instantiate SubjectDisplay prefab to display subjects
        subjectDisplayer.subject = subject;
        subjectDisplayer.displayedText.text = subject.subjectDescription;
        subjectDisplayer.gameObject.SetActive(true);
        subjectDisplayer.StartBlinking();
        subjectsBeingDisplayed.Add(subjectDisplayer);
    }

    public void OnSearchButtonClick()
    {
        GameManager.instance.searchEngine.DisplayLinks();
    }
    public void DisplayLinks()//Displays the links in search engine
    {
        // Needs clickedSubject, which is set when a subject entry in the search bar is clicked.
        var subjectID = GameManager.instance.clickedSubject.subject.subjectID;

        int levelIndex = GameManager.instance.levelIndex;

        // The article being read is matched by its title text, so articles sharing a title resolve
        // to the first in the level's list.
        Article currentArticle = GameManager.instance.levels[levelIndex].articles.Find(
            article => article.title == GameManager.instance.articleManager.currentArticleBeingDisplayed.title.text); //finds the article the user is currently reading

        // The article being read is added even when none of its sentences is on the subject.
        if (currentArticle != null && !displayedLinks.Values.Contains(currentArticle.articleLink))//checks if the link has been added, then adds it
        {
            displayedLinks.Add(currentArticle.GUID, currentArticle.articleLink);
            articleLinksToBeDisplayed.Add(currentArticle);
        }

        // Gets an article once per matching sentence, so an article with three sentences on the
        // subject appears three times.
        List<Article> articlesOfThisSubject = new List<Article>();//List for all the articles with the subject

        GameManager.instance.levels[levelIndex].articles.ForEach(article =>
        {
            article.sentences.ForEach(iteratedSentence =>
            {
                if (iteratedSentence.subject.subjectID == subjectID)//checks if there are any sentences that has the subject
                {
                    articlesOfThisSubject.Add(article); //adds to the list

                    // The current article is skipped here because it was handled above.
                    if (!displayedLinks.Values.Contains(article.articleLink) && (currentArticle == null || article.GUID != currentArticle.GUID))//checks if the link is already in the display and if the article is of the same GUID to prevent dulicated articles
                    {
                        displayedLinks.Add(article.GUID, article.articleLink);
                        articleLinksToBeDisplayed.Add(article);
                    }
                }
            });
        });

        // Repeated as in articlesOfThisSubject. They are passed with the subject ID to listeners
        // of SubjectClicked.
        List<string> currentSubjectArticleGuids = articlesOfThisSubject.Select(article => article.GUID).ToList();

        GameManager.instance.SubjectClicked.Invoke(subjectID, currentSubjectArticleGuids);

        // The count covers every link collected since the last reset, not only this search's
        // matches. The timing text is fixed.
        string displayLinkSearchText = "About " + displayedLinks.Count + " results (0.45 seconds) " + "<br>" + "\n";

        // Old link objects are removed so the whole accumulated list can be drawn again.
        ResetLinkContainter();
        //DisplayLink
        foreach (Article article in articleLinksToBeDisplayed)
        {
            LinkDisplayer linkDisplayer = Instantiate(linkPrefab, linkParent.transform);//uses the Article as the pair so that it can be easyily accessed when the user clicks on the link they want to go to
            linkDisplayer.SetLinkDisplayer(article);//uses set and not have two sperate for dislaying to make it easyer to add additional functionality if we ever need to
            // Rebuilds the layout right away so each link has its size before the next one is
            // placed.
            LayoutRebuilder.ForceRebuildLayoutImmediate(linkDisplayer.GetComponent<RectTransform>());
            // Moving each new link to the front reverses the list, so the most recently added
            // article shows at the top.
            linkDisplayer.transform.SetAsFirstSibling();
        }
        if (tutorialMode)
        {
            GameManager.instance.tutorialManager.DisplaySpeechBubble(6);
            GameManager.instance.TutorialNextPanel.Invoke(6);
            tutorialMode = false;
        }
        displaySearchResultsText.text = displayLinkSearchText;
    }

    public void ResetLinkContainter()
    {
        foreach (Transform child in linkParent.transform)
        {
            Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Returns the page to its empty state: clears the field, the subject entries, the links and
    /// both link records.
    /// </summary>
    public void ResetSearchEngine()
    {
        searchFieldText.text = "";
        displaySearchResultsText.text = "No results yet. Click on a topic to search for it. ";
        subjectsBeingDisplayed.Clear();
        foreach (Transform child in subjectParent.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in linkParent.transform)
        {
            Destroy(child.gameObject);
        }
        displayedLinks.Clear();
        articleLinksToBeDisplayed.Clear();
    }
}
