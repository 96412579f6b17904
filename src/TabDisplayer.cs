/*
 * A browser-style tab. Three reserved articleGUID values open the search engine, the fallacy page
 * or the fallacy definition page. Any other value names an article in the current level, and the
 * tab shows that article's title and icon. On click it hides the articles on show, raises
 * PlayerClickedTab and displays the article.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabDisplayer : MonoBehaviour, IPointerClickHandler
{
    public TMP_Text displayText;
    public AudioSource sound;
    public Image icon;
    public TooltipDisplayer tooltipDisplayer;

    public bool notInteractive;
    public string articleGUID;
    /// <summary>
    /// Captured once in Start, so the tab keeps looking up articles in the level that was current
    /// when it started.
    /// </summary>
    int levelIndex;

    private void Start()
    {
        levelIndex = GameManager.instance.levelIndex;

        // Non-interactive tabs skip all setup, including the tooltip text.
        if (notInteractive)
            return;

        if (articleGUID == "SearchEngine" || articleGUID == "FallacyPage" || articleGUID == "FallacyDefinition")
        {

        }
        else
        {
            // The GUID must match an article in the level; otherwise article is null and the next
            // line throws.
            Article article = GameManager.instance.levels[levelIndex].articles.Find(article => string.Equals(article.GUID, articleGUID));

            displayText.text = article.title;
            icon.sprite = article.sprite;
        }

        // Reserved tabs keep the text set in the scene, and the tooltip shows that text.
        tooltipDisplayer.message = displayText.text;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (articleGUID == "SearchEngine")
        {
            GameManager.instance.searchEngine.url.text = "https://www.cawcawgo.com";
            GameManager.instance.searchEngine.gameObject.SetActive(true);
            sound.Play();
            return;
        }
        if (articleGUID == "FallacyPage")
        {
            GameManager.instance.FallacyPage.SetActive(true);
            GameManager.instance.FallacyDefinitionPage.SetActive(false);
            sound.Play();
            return;
        }
        if (articleGUID == "FallacyDefinition")
        {
            GameManager.instance.FallacyDefinitionPage.SetActive(true);
            GameManager.instance.FallacyPage.SetActive(false);
            sound.Play();
            return;
        }


        foreach (var item in GameManager.instance.articleManager.displayedArticles)//Turn off current displayed artilce
        {
            if(item != null)
            {
                item.gameObject.SetActive(false);
            }
        }

        Article article = GameManager.instance.levels[levelIndex].articles.Find(article => string.Equals(article.GUID, articleGUID));

        GameManager.instance.PlayerClickedTab.Invoke(article);

        GameManager.instance.articleManager.DisplayArticle(article);
    }
}
