/*
 * Asset holding the title, images, button and source text that one transition panel displays.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "TransitionElement", menuName = "ScriptableObjects/TransitionElement", order = 1)]
public class TransitionElement : ScriptableObject
{
    [TextArea(3, 30)]
    public string title;
    public Sprite fallacyImage;
    public Sprite comicExplanation;
    public Button button;
    public string source;
}
