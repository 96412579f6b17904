/*
 * Opens articles in the browser view, keeping one ArticleDisplayer and one tab per article title.
 * DisplayArticle first clears any pending sentence selection and the cursor item. It then either
 * shows an existing displayer again or creates a new displayer with its tab, and in both cases it
 * hides the previous article and the search engine. DeleteAllArticlesAndTabs destroys every
 * displayer and every tab except the child named SearchEngine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ArticleManager : MonoBehaviour
{
    public List<ArticleDisplayer> displayedArticles;
    public ArticleDisplayer articleDisplayerPrefab;
    public TabDisplayer tabDisplayerPrefab;
    public GameObject tabParent;
    public GameObject articleParent;
    [HideInInspector] public ArticleDisplayer currentArticleBeingDisplayed;
    public AudioSource sound;
    public TMP_Text urlDisplayer;
    public Color clickedColor;
    public List<Sentence> assignedSentences =  new List<Sentence>();
    public void DisplayArticle(Article article)
    {
        sound.Play();
        GameManager.instance.clickedSentence = null;
        GameManager.instance.mouseIcon.RemoveMouseIcon();
        GameManager.instance.mouseIcon.hasItem = false;
        // Articles are matched by title text, so two articles with the same title share one
        // displayer.
        if (displayedArticles.Exists(x => x.title.text == article.title))
        {
            //Show the article
            var articleDisplay = displayedArticles.Find(x => x.title.text == article.title);
            if(GameManager.instance.searchEngine.gameObject.activeSelf)
                GameManager.instance.searchEngine.gameObject.SetActive(false); //Close the search engine first
            // Assumes currentArticleBeingDisplayed is set, which holds once any article has been
            // opened through the else branch.
            currentArticleBeingDisplayed.gameObject.SetActive(false);
            articleDisplay.gameObject.SetActive(true);
            currentArticleBeingDisplayed = articleDisplay;
            urlDisplayer.text = article.articleLink;
        }
        else
        {
            var articleDisplayer = Instantiate(articleDisplayerPrefab, articleParent.transform);
            articleDisplayer.title.text = article.title;
            articleDisplayer.image.sprite = article.sprite;
            // Content is built before the displayer is added to displayedArticles, so the Contains
            // check in DisplayArticleContent does not skip it.
            articleDisplayer.DisplayArticleContent(article);
            //Tabs
            CreateTab(article);
            if (currentArticleBeingDisplayed != null)
                currentArticleBeingDisplayed.gameObject.SetActive(false);
            currentArticleBeingDisplayed = articleDisplayer;
            if (GameManager.instance.searchEngine.gameObject.activeSelf)
                GameManager.instance.searchEngine.gameObject.SetActive(false); //Close the search engine first
            articleDisplayer.gameObject.SetActive(true);
            displayedArticles.Add(articleDisplayer);
        }
    }

    public void CreateTab(Article article)
    {
        var tabDisplayer = Instantiate(tabDisplayerPrefab, tabParent.transform);
        tabDisplayer.displayText.text = article.title;
        tabDisplayer.icon.sprite = article.sprite;
        tabDisplayer.articleGUID = article.GUID;
        tabDisplayer.gameObject.SetActive(true);
    }

    public void DeleteAllArticlesAndTabs()
    {
        foreach (var article in displayedArticles)
        {
            Destroy(article.gameObject);
        }
        displayedArticles.Clear();
        // Tabs are found as children of tabParent, and the search engine tab is kept by its name.
        foreach (Transform child in tabParent.transform)
        {
            if(child.gameObject.name != "SearchEngine")
                 Destroy(child.gameObject);
        }
    }
}
