/*
 * Handles clicks on link tags inside a chat message's text. On a hit, it moves the link text to
 * the front and removes the tagged copy, opens the current level's article whose link equals that
 * text, starts the timer and switches from the chat canvas to the browser canvas. On the tutorial
 * level it stops the timer again and shows the first transition panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;


public class MessageLinkHandler : MonoBehaviour, IPointerClickHandler
{
    TMP_Text displayText;
    Canvas pCanvas;
    Camera pCamera;
    public bool clicked;
    string linkID;
    TMP_LinkInfo clickedLink;

    public MessageDisplayer messageDisplayer;

    void Start()
    {
        pCanvas = GetComponentInParent<Canvas>();
        // TMP hit testing needs a null camera for overlay canvases and the canvas's world camera
        // otherwise.
        if (pCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
            pCamera = null;
        else
            pCamera = pCanvas.worldCamera;
        displayText = messageDisplayer.message;
    }

    public void DisplayLink(Message message)
    {
        messageDisplayer.SetMessageDisplayer(message);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Returns -1 when the pointer is over no link.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(displayText, Input.mousePosition, pCamera);
        if (linkIndex != -1)
        {
            TMP_LinkInfo linkInfo = displayText.textInfo.linkInfo[linkIndex];
            clickedLink = displayText.textInfo.linkInfo[linkIndex];
            linkID = linkInfo.GetLinkID();
            Debug.Log("Click detected!");
            clicked = true;
            string textToDelete = clickedLink.GetLinkText();
            // E.g. "See <link>x</link> now" becomes "xSee  now"; the removal matches only a plain
            // link tag with no ID.
            displayText.text = textToDelete + displayText.text.Replace("<link>" + textToDelete + "</link>", "");

            int index = GameManager.instance.levelIndex;
            Article articleToDisplay = GameManager.instance.levels[index].articles.Find(article => string.Equals(article.articleLink, clickedLink.GetLinkText()));
            GameManager.instance.articleManager.DisplayArticle(articleToDisplay);
            

            // The timer is started for every link, then stopped again on the tutorial level while
            // the transition panel shows.
            GameManager.instance.timer.StartTimer();

            GameManager.instance.BrowserCanvas.gameObject.SetActive(true);
            if(GameManager.instance.levelIndex == 0)
            {
                GameManager.instance.timer.StopTime();
                GameManager.instance.transitionManager.DisplayTransitionPanel(0);
            }


            GameManager.instance.ChatCanvas.gameObject.SetActive(false);

        }
    }
}
