/*
 * Cursor-following image that marks what the player carries. ChangeIcon shows a sprite and sets
 * hasItem, and RemoveMouseIcon hides the image by its alpha. A right click while carrying drops
 * the item and deselects the sentence in the displayed article.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MouseIcon : MonoBehaviour
{
    public Image mouseIconImage;
    public Sprite crossSprite;
    public Sprite defaultImage;

    public UnityEvent onRightClick;

    public bool hasItem;


    private void Awake()
    {
        Color tmp = mouseIconImage.color;
        tmp.a = 0;
        mouseIconImage.color = tmp;
    }
    void Update()
    {
        // Offset 20 pixels right and up in screen space, so the icon sits beside the pointer.
        mouseIconImage.rectTransform.position = Input.mousePosition + new Vector3(20,20,0) ;

        if(Input.GetMouseButtonDown(1) && hasItem)
        {
            // A right click drops the held sentence.
            hasItem = false;
            RemoveMouseIcon();
            GameManager.instance.articleManager.currentArticleBeingDisplayed.DeselectSentence();
        }
    }
    public void ChangeIcon(Sprite icon)
    {
        mouseIconImage.sprite = icon;
        Color tmp = mouseIconImage.color;
        tmp.a = 1;
        mouseIconImage.color = tmp;
        hasItem = true;
    }

    /// <summary>
    /// Leaves hasItem as it is; callers clear it themselves.
    /// </summary>
    public void RemoveMouseIcon()
    {
        mouseIconImage.sprite = null;
        Color tmp = mouseIconImage.color;
        tmp.a = 0;
        mouseIconImage.color = tmp;
    }

}
