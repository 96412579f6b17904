/*
 * Asset for one chat: its messages and participant, plus the container that ChatManager spawns for
 * it at runtime.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Conversation", menuName = "ScriptableObjects/Conversation", order = 1)]
public class Conversation : ScriptableObject
{
    public Message[] messages;
    public Writer participant;
    public GameObject conversationContainer;
    public int previousMessageIndex;
    public bool played = false;
}
