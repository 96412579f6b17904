/*
 * Puts the player's next scripted reply into the answer box and turns a click on it into a send
 * flag. A click counts only after DisplayAnswer has run and while ChatManager is not typing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class AnswerDisplayer : MonoBehaviour, IPointerClickHandler
{
    public TMP_Text displayText;
    public Highlight highlight;
    public RectTransform imageRectTransform;
    public RectTransform background;
    public bool sendMessage = false;
    private bool answerIsReady = false;
    public void DisplayAnswer(Message message)
    {
        displayText.text = message.text;
        highlight.Activate();
        LayoutRebuilder.ForceRebuildLayoutImmediate(imageRectTransform);
        answerIsReady = true;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!answerIsReady || ChatManager.instance.isTyping)
            return;
        SendMessage();
    }

    public void SendMessage()
    {
        // ChatManager.TypeMessage waits for this flag to become true, and it clears the flag
        // before each new message.
        sendMessage = true;
        answerIsReady = false;
    }
}
