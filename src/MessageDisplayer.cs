/*
 * Fills a chat row's picture, sender name and sender type from a Message's writer; the message
 * text itself is not set here.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Writer;

public class MessageDisplayer : MonoBehaviour
{
    public Image profilePicture;
    public TMP_Text sender;
    public TMP_Text message;
    public Sender writer;


    public void SetMessageDisplayer(Message message)
    {
        profilePicture.sprite = message.writer.profilePic;
        sender.text = message.writer.senderName;
        writer = message.writer.sender;
    }
}
