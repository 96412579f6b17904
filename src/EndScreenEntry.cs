/*
 * Fills one row of the end screen for a sentence, showing how it was assigned and the points it
 * earned. The sentence's article is looked up in the current level so its title can be shown as
 * the source. A sentence in the fallacy list scores +1, unless it is also in the truth base, which
 * turns the score to -1. A truth-base sentence scores +2 if it is true and a relevant fact, +1 if
 * it is only true, and -1 otherwise. Any other sentence is shown as unassigned with no points.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EndScreenEntry : MonoBehaviour
{
    public Image correctlyAssigned;
    public TMP_Text FactOrFallacy;
    public TMP_Text sentence;
    public Sprite spriteCorrect;
    public Sprite spriteIncorrect;
    public Sprite spriteUnassigned;
    public TMP_Text pointIndicator;
    public void DisplayCellContent(Sentence sentence)
    {
        var articleOfSentence = GameManager.instance.levels[GameManager.instance.levelIndex].articles
                 .Find(article => article.sentences.Contains(sentence));

        //Check correctness and set the images
        ColorUtility.TryParseHtmlString("#2270FD", out Color correctColor);
        correctlyAssigned.color = correctColor;
        if (GameManager.instance.sentencesAssignedToFallacies.Contains(sentence))
        {
            correctlyAssigned.sprite = spriteCorrect;
            pointIndicator.text = "+1";
            pointIndicator.color = correctColor;
            FactOrFallacy.text = "Fallacy: " + sentence.FallacyType;
            this.sentence.text = sentence.text + " - Source : [" + articleOfSentence.title + "]";
            if (GameManager.instance.truthBase.sentenceAddedToTruthBase.Contains(sentence))
            {
                correctlyAssigned.sprite = spriteIncorrect;
                correctlyAssigned.color = Color.red;
                FactOrFallacy.text = "Fact: " + sentence.FallacyType;
                pointIndicator.text = "-1";
                pointIndicator.color = Color.red;
                this.sentence.text = sentence.text + " - Source : [" + articleOfSentence.title + "]";
            }
        }
        else
        {
            if (GameManager.instance.truthBase.sentenceAddedToTruthBase.Contains(sentence))
            {
                if (sentence.isTrue)
                {
                    correctlyAssigned.sprite = spriteCorrect;
                    correctlyAssigned.color = correctColor;
                    if (sentence.isRelevantFact)
                    {
                        pointIndicator.text = "+2";
                    }
                    else
                    {
                        pointIndicator.text = "+1";
                    }
                    pointIndicator.color = correctColor;
                }
                else
                {
                    correctlyAssigned.sprite = spriteIncorrect;
                    correctlyAssigned.color = Color.red;
                    pointIndicator.text = "-1";
                    pointIndicator.color = Color.red;
                }
                FactOrFallacy.text = "Fact";
                this.sentence.text = sentence.text + " - Source : [" + articleOfSentence.title + "]";
            }
            else
            {
                correctlyAssigned.sprite = spriteUnassigned;
                correctlyAssigned.color = Color.gray;
                // Example: a true sentence with FallacyType Nothing shows "Unassigned ( Fact)", so
                // the label reveals what the sentence actually was.
                var displayFallacy = sentence.FallacyType != FallacyType.Nothing;
                var displayFact = sentence.isTrue || sentence.isRelevantFact == true;
                FactOrFallacy.text = "Unassigned (" + (displayFallacy ? "Fallacy" : "") + " " + (displayFact ? "Fact" : "") + ")";
                // Unassigned rows hide the sentence text.
                this.sentence.text = "Not Found";
                pointIndicator.text = "";
            }
        }
    }
}
