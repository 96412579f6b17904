/*
 * Each frame, scales the text uniformly so that its preferred size fits inside the background
 * image's rect, e.g. an image of 200 by 100 with text preferring 400 by 100 gives scales 0.5 and
 * 1, and the smaller one, 0.5, is used.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class FitTextInImageBounds : MonoBehaviour
{
    public TMP_Text displayText;
    public Image backgroundImage;
    RectTransform textRect;
    RectTransform imageRect;
    void Start()
    {
        textRect = displayText.GetComponent<RectTransform>();
        imageRect = backgroundImage.GetComponent<RectTransform>();
    }

    void Update()
    {
        
        float widthScale = imageRect.rect.width / displayText.preferredWidth; 
        float heightScale = imageRect.rect.height / displayText.preferredHeight;
        float uniformScale = Mathf.Min(widthScale, heightScale);
        textRect.localScale = new Vector3(uniformScale, uniformScale, 0.5f);
    }
}
