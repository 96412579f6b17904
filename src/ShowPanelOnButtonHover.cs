/*
 * Shows a hover panel when the pointer enters the button. It hides the panel 0.1 s after the
 * pointer leaves, unless DelayExitOnButtonClick was called since the last enter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShowPanelOnButtonHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private bool delayExit;

    public OnHoverPanel onHoverPanel;
    public void OnPointerEnter(PointerEventData eventData)
    {
        onHoverPanel.SetVisible(this, true);
        delayExit = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        StartCoroutine(DelayedExit());
    }

    private IEnumerator DelayedExit()
    {
        yield return new WaitForSeconds(0.1f); // Delay for 0.1 seconds

        if (!delayExit) // Check if the cursor is still over the button
        {
            onHoverPanel.SetVisible(this, false);
        }
    }

    /// <summary>
    /// The flag lasts until the next pointer enter resets it, keeping the panel open after a click.
    /// </summary>
    public void DelayExitOnButtonClick()
    {
        delayExit = true;
    }
}
