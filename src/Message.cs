/*
 * Serializable chat message data: text, writer, and flags marking link messages and pausing the
 * conversation until the next level.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Message
{
    [TextArea(3, 10)] public string text;
    [SerializeField] public Writer writer;
    public bool isLink;
    public bool pauseConversationUntilNextLevel;
    
}
