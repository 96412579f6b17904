/*
 * Shows its message through the shared ToolTipManager while the pointer is over this object and
 * hides it on exit. TabDisplayer fills the message with the tab title.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TooltipDisplayer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [TextArea(15, 20)]
    public string message;

    private bool isHovering = false;

    public void OnPointerEnter(PointerEventData eventData)
    {
        isHovering = true;
        ToolTipManager.instance.SetAndShowTooltip(message);

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHovering = false;
        ToolTipManager.instance.HideTooltip();
    }
}
