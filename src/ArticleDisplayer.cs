/*
 * Renders an article's sentences as TextMeshPro links and lets the player pick one sentence at a
 * time. Each sentence is wrapped in a link tag whose ID is its GUID, and GameManager.dictionary
 * maps that ID back to the Sentence. Clicking a link colors it purple through string replacement,
 * stores it as GameManager.instance.clickedSentence and raises SentenceClicked. LateUpdate tints
 * the link under the mouse by rewriting mesh vertex colors and restores them when the pointer
 * leaves. highlightedSentences is read by both paths, so a selected sentence is not hover-tinted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ArticleDisplayer : MonoBehaviour, IPointerClickHandler
{
    public TMP_Text displayText;
    public List<Sentence> highlightedSentences = new List<Sentence>();
    public TMP_Text title;
    public Image image;
    /// <summary>
    /// Static, so it is shared by every displayer: the tutorial step fires on the first sentence
    /// click in any article and then stays off.
    /// </summary>
    private static bool tutorialMode = true;
    #region HIGHLIGHTING
    public bool doesColorChangeOnHover = true;
    public Color hoverColor = new Color(60.0f / 255.0f, 120.0f / 255.0f, 1f, 1f);
    /// <summary>
    /// Index into textInfo.linkInfo of the link that is currently hover-tinted, or -1 when there is
    /// none; isLinkHighlighted reads it.
    /// </summary>
    private int pCurrentLink = -1;
    /// <summary>
    /// One copy of a mesh's colors32 for each character of the hovered link, taken before tinting
    /// and used to undo it.
    /// </summary>
    private List<Color32[]> pOriginalVertexColors = new List<Color32[]>();
    private Canvas pCanvas;
    private Camera pCamera;
    private string linkID;
    private bool colored = false;
    #endregion

    public bool isLinkHighlighted
    {
        get { return pCurrentLink != -1; }
    }

    private void Start()
    {
        // Overlay canvases need a null camera for the TMP hit tests; other render modes use the
        // canvas's world camera.
        pCanvas = GetComponentInParent<Canvas>();
        if (pCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
            pCamera = null;
        else
            pCamera = pCanvas.worldCamera;
    }

    public void DisplayArticleContent(Article article)
    {
        // The opened event is raised before the duplicate check, so it fires even when the content
        // is not rebuilt.
        GameManager.instance.PlayerOpenedArticle.Invoke(article.GUID);
        if (GameManager.instance.articleManager.displayedArticles.Contains(this))
            return;
        string articleContent = "";
        // Example: sentences with GUIDs a and b give <link="a">text a</link><link="b">text
        // b</link>, with no separator added between sentences.
        article.sentences.ForEach(sentence =>
            articleContent += "<link=\"" + sentence.GUID + "\">" + sentence.text + "</link>");

        displayText.text = articleContent;
        GameManager.instance.articleManager.urlDisplayer.text = article.articleLink;

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Returns the index of the link under the pointer, or -1 when the click hits no link.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(displayText, Input.mousePosition, pCamera);
        if (linkIndex != -1)
        {
            TMP_LinkInfo linkInfo = displayText.textInfo.linkInfo[linkIndex];
            linkID = linkInfo.GetLinkID();
            //You cannot move the same sentence twice.
            if (GameManager.instance.sentencesAssignedToFallacies.Contains(GameManager.dictionary[linkID]))
                return;
            //Can move
            if (GameManager.instance.clickedSentence != null)
            {
                //Dont deselect when already in TruthBase
                if (!GameManager.instance.truthBase.sentenceAddedToTruthBase.Contains(GameManager.instance.clickedSentence))
                    DeselectSentence();
            }
            // The new selection replaces the old one whether or not the old one was deselected
            // above, so a sentence kept for the truth base keeps its purple markup.
            GameManager.instance.clickedSentence = GameManager.dictionary[linkID];
            // Wraps the sentence text in a purple color tag through plain string replacement;
            // DeselectSentence undoes it by replacing the same tagged string back.
            displayText.text = displayText.text.Replace(GameManager.instance.clickedSentence.text, "<color=#B663B7>" + GameManager.instance.clickedSentence.text + "</color>");
            highlightedSentences.Add(GameManager.instance.clickedSentence);

            GameManager.instance.clickedSentence.colored = true;
            var level = GameManager.instance.levelIndex;
            // Finds the article in the current level that contains the sentence, so it can be
            // passed with SentenceClicked; the result is null if no article matches.
            var articleOfSentence = GameManager.instance.levels[level].articles.Find(article => article.sentences.Contains(GameManager.instance.clickedSentence));

            GameManager.instance.mouseIcon.ChangeIcon(GameManager.instance.mouseIcon.defaultImage);
            GameManager.instance.mouseIcon.hasItem = true;
            // Runs once per session because tutorialMode is static and is cleared here.
            if (tutorialMode)
            {
                GameManager.instance.tutorialManager.DisplaySpeechBubble(2);
                tutorialMode = false;
                GameManager.instance.TutorialNextPanel.Invoke(2);
            }
            GameManager.instance.SentenceClicked.Invoke(
            articleOfSentence, GameManager.instance.clickedSentence);
        }
    }

    /// <summary>
    /// Needs a non-null clickedSentence. It reverses the color tag added by OnPointerClick and
    /// clears the shared selection.
    /// </summary>
    public void DeselectSentence()
    {
        GameManager.instance.clickedSentence.colored = false;
        //reset the text
        displayText.text = displayText.text.Replace("<color=#B663B7>" + GameManager.instance.clickedSentence.text + "</color>", GameManager.instance.clickedSentence.text);
        highlightedSentences.Remove(GameManager.instance.clickedSentence);
        GameManager.instance.clickedSentence = null;
    }

    private void LateUpdate()
    {
        // Checks the text rect first, so the link search runs only while the pointer is over this
        // text; otherwise linkIndex is -1.
        int linkIndex = TMP_TextUtilities.IsIntersectingRectTransform(displayText.rectTransform, Input.mousePosition, pCamera) ? TMP_TextUtilities.FindIntersectingLink(displayText, Input.mousePosition, pCamera) : -1;

        // Clear previous link selection if one existed.
        if (pCurrentLink != -1 && linkIndex != pCurrentLink)
        {
            // Restores the saved colors: the callback finds the copy for each character by its
            // position in the link and reads the vertex from that copy.
            if (doesColorChangeOnHover)
                SetLinkToColor(pCurrentLink, (linkIdx, vertIdx) => pOriginalVertexColors[linkIdx][vertIdx]);
            pOriginalVertexColors?.Clear();
            pCurrentLink = -1;

        }

        // Handle new Link selection.
        if (linkIndex != -1 && linkIndex != pCurrentLink)
        {
            TMP_LinkInfo linkInfo = displayText.textInfo.linkInfo[linkIndex];
            linkID = linkInfo.GetLinkID();
            Sentence s = GameManager.dictionary[linkID];
            // Selected sentences are not hover-tinted. Returning here leaves pCurrentLink at -1,
            // so the check repeats every frame while the pointer stays on the link.
            if (highlightedSentences.Contains(s))
                return;
            pCurrentLink = linkIndex;

            if (doesColorChangeOnHover)
            {
                // Iterate through each of the characters part of the link.
                pOriginalVertexColors = SetLinkToColor(linkIndex, (int _linkIdx, int _vertIdx) => hoverColor);
            }
        }
    }

    /// <summary>
    /// Function which changes the color of a link <see cref="TMP_LinkInfo"/>
    /// </summary>
    /// <param name="linkIndex">The index of the link to change color</param>
    /// <param name="colorForLinkAndVert">Function to determine each of the verts colour</param>
    /// <returns>The original colours of the link</returns>
    private List<Color32[]> SetLinkToColor(int linkIndex, Func<int, int, Color32> colorForLinkAndVert)
    {
        //if its already highlighted return
        TMP_LinkInfo linkInfo = displayText.textInfo.linkInfo[linkIndex];
        linkID = linkInfo.GetLinkID();
        // The same selected-sentence check applies here, so the restore call also leaves selected
        // links untouched.
        if (highlightedSentences.Contains(GameManager.dictionary[linkID]))
            return null;
        var origColors = new List<Color32[]>();
        // Iterate through each of the characters part of the link.
        for (int i = 0; i < linkInfo.linkTextLength; i++)
        {
            // The characters of a link are consecutive in characterInfo, starting at
            // linkTextfirstCharacterIndex.
            int characterIndex = linkInfo.linkTextfirstCharacterIndex + i;

            TMP_CharacterInfo charInfo = displayText.textInfo.characterInfo[characterIndex];
            int meshIndex = charInfo.materialReferenceIndex;
            int vertexIndex = charInfo.vertexIndex;

            // Get the colours of each Vertex
            var vertexColors = displayText.textInfo.meshInfo[meshIndex].colors32;
            // ToArray copies the mesh's whole color array before this character is changed, so
            // origColors holds one full snapshot per character.
            origColors.Add(vertexColors.ToArray());


            // Invisible characters such as spaces have no quad, so their vertices are skipped.
            if (charInfo.isVisible)
            {
                // Each visible character is a quad of four vertices starting at vertexIndex; the
                // callback receives the character's position in the link and the vertex index.
                vertexColors[vertexIndex] = colorForLinkAndVert(i, vertexIndex);
                vertexColors[vertexIndex + 1] = colorForLinkAndVert(i, vertexIndex + 1);
                vertexColors[vertexIndex + 2] = colorForLinkAndVert(i, vertexIndex + 2);
                vertexColors[vertexIndex + 3] = colorForLinkAndVert(i, vertexIndex + 3);
            }
        }

        // Pushes the edited colors to the mesh; without this call the change is not drawn.
        displayText.UpdateVertexData(TMP_VertexDataUpdateFlags.All);
        return origColors;
    }
}
