/*
 * Asset data for a message writer: name, picture and sender.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Writer", menuName = "ScriptableObjects/Writer", order = 1)]
public class Writer : ScriptableObject
{
    public string senderName;
    public Sprite profilePic;
    public Sender sender;

    public enum Sender { Me, Recipient }
}
