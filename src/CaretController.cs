/*
 * Blinks a caret by switching the text color between black and clear every blinkInterval seconds
 * while shouldBlink is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CaretController : MonoBehaviour
{
    public float blinkInterval = 0.5f;

    public TextMeshProUGUI textMeshPro;
    private float elapsedTime;
    private bool isVisible;
    private Color caretColor = Color.black;
    public bool shouldBlink = false;

    // Update is called once per frame
    private void Update()
    {
        if(shouldBlink)
        {
            elapsedTime += Time.deltaTime;

            // Resetting to zero drops any overshoot; for example, with 0.5 s and 0.3 s frames the
            // caret toggles every 0.6 s.
            if (elapsedTime >= blinkInterval)
            {
                ToggleCaretVisibility();
                elapsedTime = 0f;
            }
        }
    }

    private void ToggleCaretVisibility()
    {
        isVisible = !isVisible;
        textMeshPro.color = isVisible ? caretColor : Color.clear;
    }

    /// <summary>
    /// Leaves the caret visible in black.
    /// </summary>
    public void StopBlinking()
    {
        shouldBlink = false;
        textMeshPro.color = Color.black;
    }

    public void StartBlinking()
    {
        shouldBlink = true;
    }
}
