/*
 * Search-result entry for one article. SetLinkDisplayer copies the article's icon, title, link and
 * description into the UI. A click colours the entry magenta, finds the current level's article
 * whose link equals the shown URL text, displays it and raises PlayerClickedLink.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class LinkDisplayer : MonoBehaviour, IPointerClickHandler
{
    public Image icon;
    public TMP_Text title;
    public TMP_Text url;
    public TMP_Text description;


    /// <summary>
    /// Never set to false here, so the tutorial step 7 panel appears on every click of this entry.
    /// </summary>
    bool tutorialMode;
    private void Awake()
    {
        tutorialMode = true;
    }
    public void SetLinkDisplayer(Article article)
    {
        icon.sprite = article.sprite;
        title.text = article.title;
        url.text = article.articleLink;
        description.text = article.description;
    }   

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("Click!");
        url.color = Color.magenta;
        title.color= Color.magenta;
        description.color= Color.magenta;

        int index = GameManager.instance.levelIndex;
        // Matches on the URL text set by SetLinkDisplayer; Find gives null when no article of the
        // current level has that link.
        Article articleToDisplay = GameManager.instance.levels[index].articles.Find(article => string.Equals(article.articleLink, url.text));
        GameManager.instance.articleManager.DisplayArticle(articleToDisplay);

        if (tutorialMode)
        {
            GameManager.instance.tutorialManager.DisplaySpeechBubble(7);
            GameManager.instance.TutorialNextPanel.Invoke(7);
        }

        GameManager.instance.PlayerClickedLink.Invoke(this, articleToDisplay);

    }
}
