/*
 * Shows one sentence from the shared trusted pool and handles its hover panel and removal.
 * Entering opens the panel at once, but leaving hides it only after a short wait, unless a panel
 * button set the flag first. Deleting notifies listeners, drops the sentence from the pool, clears
 * its colored flag and its article highlight, then destroys this entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class TruthBaseDisplayText : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TMP_Text displayText;
    public Sentence displayedSentence;
    public TMP_Text articleTitle;

    public OnHoverPanel onHoverPanel;
    /// <summary>
    /// Once set, any pending or later delayed exit leaves the panel open; nothing here resets it.
    /// </summary>
    private bool delayExit = false;

    // called when the cursor enters the gameobject area.
    public void OnPointerEnter(PointerEventData eventData)
    {
        onHoverPanel.SetVisible(this, true);
    }

    // called when the cursor exits the gameobject area.
    public void OnPointerExit(PointerEventData eventData)
    {
        StartCoroutine(DelayedExit());
    }

    /// <summary>
    /// Exits the hover panel with a delay to give the user some time to press a button
    /// </summary>
    private System.Collections.IEnumerator DelayedExit()
    {
        // Wait for 0.1 seconds
        yield return new WaitForSeconds(0.1f);

        if (!delayExit)
        {
            // Hides the hover panel.
            onHoverPanel.SetVisible(this, false);
        }
    }

    /// <summary>
    /// Keeps the hover panel open once a button in it was clicked
    /// </summary>
    public void DelayExitOnButtonClick()
    {
        delayExit = true;
    }

    public void OnDelete()
    {
        int currentLevel = GameManager.instance.levelIndex;
        // Finds the current level's article whose sentence list holds this sentence; its title is
        // then used to match the article on screen.
        Article currentArticle = GameManager.instance.levels[currentLevel].articles.Find(a => a.sentences.Contains(displayedSentence));
        // Raised before the pool list changes, so listeners still see the sentence in it.
        GameManager.instance.PlayerDeletedSentenceFromTruthBase.Invoke(currentArticle, displayedSentence);
        // Remove the sentence from sentenceAddedToTruthBase list
        GameManager.instance.truthBase.sentenceAddedToTruthBase.Remove(displayedSentence);

        // Change the sentence to be uncolored
        displayedSentence.colored = false;

        // Remove the highlight from the sentence in the displayed article
        ArticleDisplayer foundArticle = GameManager.instance.articleManager.displayedArticles.Find(
                articleDisplayer => articleDisplayer.title.text == currentArticle.title
            );
        // Only the exact purple color tag wrapping the sentence text is unwrapped; other markup
        // stays.
        foundArticle.displayText.text = foundArticle.displayText.text.Replace("<color=#B663B7>" + displayedSentence.text + "</color>",
            displayedSentence.text ?? "");
        foundArticle.highlightedSentences.Remove(displayedSentence);

        // Delete truth base sentence in UI
        Destroy(gameObject);
    }
}
