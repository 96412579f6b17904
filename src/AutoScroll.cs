/*
 * Scrolls a ScrollRect to its bottom, but only when its content is taller than the viewport.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoScroll : MonoBehaviour
{
    public ScrollRect scrollRect;
    private RectTransform contentRect;
    private RectTransform viewportRect;

    private void Start()
    {
        contentRect = scrollRect.content.GetComponent<RectTransform>();
        viewportRect = scrollRect.viewport.GetComponent<RectTransform>();
    }

    public void ScrollToBottom()
    {
        if (contentRect.sizeDelta.y > viewportRect.sizeDelta.y)
        {
            // A normalized position of 0 is the bottom.
            scrollRect.verticalNormalizedPosition = 0;
        }
    }
}
