/*
 * Shows or clears a fallacy title and description; showing rebuilds the layout at once so the
 * panel resizes to the new text in the same frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FallacyDescriptionDisplayer : MonoBehaviour
{
    public TMP_Text title;
    public TMP_Text description;

    public void ShowDescription(string title, string description)
    {
        this.title.text = title;
        this.description.text = description;
        LayoutRebuilder.ForceRebuildLayoutImmediate(gameObject.GetComponent<RectTransform>());
    }
    public void HideDescription()
    {
        title.text = string.Empty;
        description.text = string.Empty;
    }
}
