/*
 * Fills the transition panel from a TransitionElement asset and shows it, returning false and
 * showing nothing when given null. On level 1 it shows the timer's info screen, both at Start and
 * on display; on other levels the displayed button is wired to start the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionDisplayer : MonoBehaviour
{
    public Image fallacyImage;
    public Image comic;
    public TMPro.TMP_Text title;
    public TMPro.TMP_Text source;
    public Button button;

    void Start()
    {
        if(GameManager.instance.levelIndex == 1) {
            GameManager.instance.timer.InfoScreen.SetActive(true);
        }
    }

    public bool TransitionCouldBeDisplayed(TransitionElement transitionElement)
    {
        if (transitionElement != null)
        {
            fallacyImage.sprite = transitionElement.fallacyImage;
            comic.sprite = transitionElement.comicExplanation;
            title.text = transitionElement.title;
            // Replaces the panel's own button reference with the asset's, so the timer listener
            // goes onto the asset's button.
            button = transitionElement.button;
            source.text = transitionElement.source;
            if (GameManager.instance.levelIndex != 1)
            {
                button.onClick.AddListener(GameManager.instance.timer.StartTimer);
            }
            if (GameManager.instance.levelIndex == 1)
            {
                GameManager.instance.timer.InfoScreen.SetActive(true);
            }
            gameObject.SetActive(true);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SwitchToChatCanvasAndHideTransitionPanel() {
        GameManager.instance.BrowserCanvas.gameObject.SetActive(false);
        GameManager.instance.ChatCanvas.gameObject.SetActive(true);
        ChatManager.instance.LoadNextConversation();
        this.gameObject.SetActive(false);
    }
}
