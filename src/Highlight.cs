/*
 * Blinks an image with DOTween: Start makes it transparent, Activate fades it in and out
 * endlessly, and Deactivate kills that loop before fading out.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Highlight : MonoBehaviour
{
    public float blinkingSpeed = 0.5f;
    public Image image;

    void Start()
    {
        image.DOFade(0, 0);
    }

    public void Activate()
    {
        
        // Loops of -1 repeat forever and Yoyo plays back and forth, so one full blink takes twice
        // blinkingSpeed.
        image.DOFade(1, blinkingSpeed).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);

    }

    public void Deactivate() 
    {
        image.DOKill(); 
        image.DOFade(0, blinkingSpeed);
    }
}
