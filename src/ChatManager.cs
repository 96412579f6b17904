/*
 * Plays scripted chat conversations one message at a time. StartConversation runs TypeMessage for
 * each message in turn. TypeMessage spawns a bubble, types it character by character unless a
 * click sets isSkipping, and for a link message waits until the level is finished. When the next
 * message is the player's own, it offers that text in the AnswerDisplayer and waits for a send
 * click. LoadNextConversation advances conversationIndex and reuses the container of an earlier
 * conversation with the same participant name, or creates a new one; currentMessageIndex tracks
 * progress inside the current conversation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class ChatManager : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Set in Awake; other scripts reach the chat through it.
    /// </summary>
    [HideInInspector] public static ChatManager instance;
    public GameObject endConversationButton;
    public GameObject parent;
    public GameObject content;
    public GameObject conversationContainerPrefab;
    public AutoScroll autoScroll;
    public GameObject[] contacts;
    /// <summary>
    /// Conversations that already have a container, searched by participant name so the container
    /// can be reused.
    /// </summary>
    [HideInInspector] private List<Conversation> existingConversations = new List<Conversation>();
    public MessageDisplayer MessageDisplayerMePrefab;
    public MessageDisplayer MessageDisplayerRecipientPrefab;
    private bool isSkipping = false;
    public Conversation[] conversation;
    private int conversationIndex = 0;
    public MessageLinkHandler messageLinkHandler;
    /// <summary>
    /// True while a bubble is being typed; AnswerDisplayer ignores clicks during that time.
    /// </summary>
    public bool isTyping = false;
    public float typingSpeed = 0.05f;
    public float conversationSpeed = 0.5f;

    public AnswerDisplayer answerDisplayer;
    private int currentMessageIndex = 0;
    public UnityEvent<DateTime, int> ChatClosed = new UnityEvent<DateTime, int>();
    public UnityEvent<DateTime, int> ChatOpened = new UnityEvent<DateTime, int>();
    public bool conversationEnded;
    private GameObject currentConversationContainer;

    private void Awake()
    {
        instance = this;
        endConversationButton.gameObject.SetActive(false);
    }

    public IEnumerator TypeMessage(Message message, GameObject conversationContainer)
    {
        isTyping = true;
        MessageDisplayer messageDisplayerPrefab = null;
        if (message.writer.sender == Writer.Sender.Me)
        {
            messageDisplayerPrefab = MessageDisplayerMePrefab;
        }
        else
        {
            messageDisplayerPrefab = MessageDisplayerRecipientPrefab;
        }

        // Reset so the wait for the player's answer below needs a fresh click.
        answerDisplayer.sendMessage = false;
        // A click made before this message started does not skip it.
        isSkipping = false;
        MessageDisplayer messageCreationScript = Instantiate(messageDisplayerPrefab, conversationContainer.transform);
        messageCreationScript.gameObject.SetActive(true);

        messageCreationScript.SetMessageDisplayer(message);
        messageCreationScript.message.text = "";
        // Each step adds one character and waits typingSpeed; for example, 20 characters at 0.05 s
        // take about 1 s.
        for (int i = 0; i < message.text.Length; i++)
        {
            // A click on the chat fills in the rest of the text at once and ends the loop.
            if (isSkipping)
            {
                messageCreationScript.message.text = message.text;
                isSkipping = false;
                autoScroll.ScrollToBottom();
                break;
            }
            messageCreationScript.message.text += message.text[i].ToString();
            yield return new WaitForSeconds(typingSpeed);
            autoScroll.ScrollToBottom();
        }

        if (message.isLink)
        {
            messageLinkHandler.DisplayLink(message);
            messageCreationScript.message.color = Color.blue;
            // The coroutine, and with it the conversation, stays here until GameManager reports
            // the level finished.
            yield return new WaitUntil(() => GameManager.instance.levelFinished);
        }
        isTyping = false;
        // Looks ahead at the next message: if it exists and is the player's, its text is offered
        // as the answer instead of waiting conversationSpeed. That message is still typed by the
        // next TypeMessage call.
        if (((currentMessageIndex + 1) < conversation[conversationIndex].messages.Length) &&
            conversation[conversationIndex].messages[currentMessageIndex + 1].writer.sender == Writer.Sender.Me)
        {
            Message answer = conversation[conversationIndex].messages[currentMessageIndex + 1];
            answerDisplayer.DisplayAnswer(answer);
            yield return new WaitUntil(() => answerDisplayer.sendMessage);
            // Restores the placeholder text and the layout once the player has sent.
            answerDisplayer.displayText.text = "Type your message...";
            answerDisplayer.highlight.Deactivate();
            LayoutRebuilder.ForceRebuildLayoutImmediate(answerDisplayer.imageRectTransform);
        }
        else
        {
            yield return new WaitForSeconds(conversationSpeed);
        }
    }



    // Start is called before the first frame update
    void Start()
    {
        GameObject conversationContainer = Instantiate(conversationContainerPrefab, content.transform);
        conversation[conversationIndex].conversationContainer = conversationContainer;
        currentConversationContainer = conversation[conversationIndex].conversationContainer;
        currentConversationContainer.SetActive(true);
        existingConversations.Add(conversation[conversationIndex]);

        // Only the first conversation starts here; later ones go through LoadNextConversation.
        StartCoroutine(StartConversation(0, conversation[conversationIndex].messages));
    }
    public void LoadNextConversation()
    {
        currentConversationContainer.SetActive(false);
        GameManager.instance.BrowserCanvas.gameObject.SetActive(false);
        GameManager.instance.ChatCanvas.gameObject.SetActive(true);
        conversationIndex++;
        // Precondition: conversationIndex must stay within the conversation array after the
        // increment.
        Writer w = conversation[conversationIndex].participant;

        for (int i = 0; i < existingConversations.Count; i++)
        {
            // Participants are matched by senderName, so a returning contact's new messages are
            // appended below the old ones in the same container.
            if (existingConversations[i].participant.senderName == w.senderName)
            {
                // Get the conversation container
                currentConversationContainer = existingConversations[i].conversationContainer;
                currentConversationContainer.SetActive(true);
                currentMessageIndex = 0;
                StartCoroutine(StartConversation(currentMessageIndex, conversation[conversationIndex].messages));

                return;
            }
        }
        //Look for the sender in the contacts
        foreach(GameObject contact in contacts)
        {
            // A contact object whose name equals the participant's senderName is shown the first
            // time that participant appears.
            if(contact.name == w.senderName)
            {
                contact.SetActive(true);
            }
        }
        //Otherwise create new container
        GameObject conversationContainer = Instantiate(conversationContainerPrefab, content.transform);
        conversation[conversationIndex].conversationContainer = conversationContainer;
        currentConversationContainer = conversation[conversationIndex].conversationContainer;
        currentConversationContainer.SetActive(true);
        existingConversations.Add(conversation[conversationIndex]);
        //Start conversation 
        currentMessageIndex = 0;
        StartCoroutine(StartConversation(0, conversation[conversationIndex].messages));
        return;
    }

    private IEnumerator StartConversation(int index, Message[] messages)
    {
        // ChatOpened is raised on every run, including resumes through ContinueConversation.
        ChatOpened.Invoke(System.DateTime.Now, conversationIndex);
        for (int i = index; i < messages.Length; i++)
        {
            yield return StartCoroutine(TypeMessage(messages[i], currentConversationContainer));
            // currentMessageIndex follows the loop so TypeMessage can look ahead to the next
            // message.
            currentMessageIndex++;
        }
        // Shown only after the last message; the player then ends the chat through
        // OnEndConversationClick.
        endConversationButton.SetActive(true);
    }

    public void OnEndConversationClick()
    {
        conversationEnded = true;
        // ChatClosed carries the index of the conversation that has just ended, before
        // LoadNextLevel runs.
        ChatClosed.Invoke(System.DateTime.Now, conversationIndex);
        GameManager.instance.LoadNextLevel();
        endConversationButton.SetActive(false);
    }

    public IEnumerator ContinueChat()
    {
        GameManager.instance.BrowserCanvas.gameObject.SetActive(false);
        GameManager.instance.ChatCanvas.gameObject.SetActive(true);
        ContinueConversation();
        // The zero-second wait only makes this a coroutine; ContinueConversation does the work.
        yield return new WaitForSeconds(0);
    }

    public void ContinueConversation()
    {
        // Resumes from the message after the current one.
        currentMessageIndex++;
        StartCoroutine(StartConversation(currentMessageIndex, conversation[conversationIndex].messages));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // TypeMessage reads this at its next character and completes the bubble.
        isSkipping = true;
    }
}
