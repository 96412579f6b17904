/*
 * A single shared tooltip that follows the mouse. Other components call SetAndShowTooltip and
 * HideTooltip, which turn the object on and off. Update runs only while the object is active, so
 * tracking and clamping happen only while the tooltip is shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ToolTipManager : MonoBehaviour
{
    public static ToolTipManager instance { get; private set; }
    public TextMeshProUGUI textComponent;
    public Vector3 offset = new Vector3(20, -40, 0);
    public Vector3 clampedOffset = new Vector3(10, 10, 0);

    public float buffer = 10;

    private RectTransform rectTransform;

    private Vector2 imageSize;

    /// <summary>
    /// Keeps the first instance; any later one destroys its own object.
    /// </summary>
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    private void Start()
    {
        Cursor.visible = true;
        // Starts hidden and appears only once SetAndShowTooltip activates it.
        gameObject.SetActive(false);

        rectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        // By default the tooltip sits 20 right and 40 below the cursor.
        transform.position = Input.mousePosition + offset;

        imageSize = rectTransform.sizeDelta;
        var minPos = buffer;
        var maxPos = Screen.width - buffer;
        var position = rectTransform.position.x;

        // Treats the position as the horizontal center. With width 200, buffer 10 and a 1920-wide
        // screen, x below 110 moves to 110 and x above 1810 moves to 1810. Only x is clamped.
        if (position - (imageSize.x / 2) < minPos)
        {
            Debug.Log("Too close to the left!");
            float clampedPosX = minPos + imageSize.x / 2;
            rectTransform.position = new Vector3(clampedPosX, rectTransform.position.y, rectTransform.position.z);
        }
        else if (position + (imageSize.x / 2) > maxPos)
        {
            Debug.Log("Too close to the right!");
            float clampedPosX = maxPos - imageSize.x / 2;
            rectTransform.position = new Vector3(clampedPosX, rectTransform.position.y, rectTransform.position.z);
        }
    }

    public void SetAndShowTooltip(string message)
    {
        gameObject.SetActive(true);
        textComponent.text = message;
    }

    public void HideTooltip()
    {
        gameObject.SetActive(false);
        textComponent.text = string.Empty;
    }
}
