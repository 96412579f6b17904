// Stand-in for TextMeshPro (TMPro): setting text parses the rich-text tags into characters, links
// and one mesh of vertex colours. Layout is plain: one line, each character one unit wide and one
// unit high, starting at the RectTransform's position.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public struct TMP_LinkInfo
    {
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        internal string linkID;
        internal string linkText;

        public string GetLinkID() => linkID;
        public string GetLinkText() => linkText;
    }

    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int vertexIndex;
        public int materialReferenceIndex;
    }

    public struct TMP_MeshInfo
    {
        public Color32[] colors32;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo;
        public TMP_LinkInfo[] linkInfo;
        public TMP_MeshInfo[] meshInfo;
    }

    public enum TMP_VertexDataUpdateFlags
    {
        All = 255,
    }

    public class TMP_Text : Graphic
    {
        /// <summary>
        /// Tags other than br, color and link are matched and then dropped with no effect in this
        /// stub, whereas TextMeshPro applies bold, italic, size and the others.
        /// </summary>
        static readonly Regex tag = new Regex("^<(/?)(link|color|br|b|i|u|s|size|mark|alpha)(=(\"[^\"]*\"|[^>]*))?>", RegexOptions.IgnoreCase);

        [SerializeField] string m_text = "";
        string parsedFrom;
        string parsedText;
        TMP_TextInfo info;

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; parsedFrom = null; }
        }

        public override Color color
        {
            get { return base.color; }
            set { base.color = value; parsedFrom = null; }
        }

        public TMP_TextInfo textInfo
        {
            get { Parse(); return info; }
        }

        /// <summary>
        /// One unit per parsed character in this stub; TextMeshPro measures the font's glyphs
        /// instead.
        /// </summary>
        public float preferredWidth
        {
            get { Parse(); return parsedText.Length; }
        }

        public float preferredHeight
        {
            get { Parse(); return parsedText.Length > 0 ? 1 : 0; }
        }

        public string GetParsedText()
        {
            Parse();
            return parsedText;
        }

        /// <summary>The mesh is the colour array itself, so there is nothing more to push.</summary>
        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags)
        {
        }

        void Parse()
        {
            if (parsedFrom == m_text)
                return;
            parsedFrom = m_text;
            var visible = new StringBuilder();
            var colors = new List<Color32>();
            var links = new List<TMP_LinkInfo>();
            var colorStack = new Stack<Color32>();
            Color32 current = color;
            TMP_LinkInfo? openLink = null;
            for (int i = 0; i < m_text.Length; i++)
            {
                Match match = m_text[i] == '<' ? tag.Match(m_text.Substring(i)) : Match.Empty;
                if (!match.Success)
                {
                    visible.Append(m_text[i]);
                    colors.Add(current);
                    continue;
                }
                i += match.Length - 1;
                bool closing = match.Groups[1].Value == "/";
                string value = match.Groups[4].Value.Trim('"');
                switch (match.Groups[2].Value.ToLowerInvariant())
                {
                    case "br":
                        visible.Append('\n');
                        colors.Add(current);
                        break;
                    case "color" when closing:
                        current = colorStack.Count > 0 ? colorStack.Pop() : (Color32)color;
                        break;
                    case "color":
                        colorStack.Push(current);
                        if (ColorUtility.TryParseHtmlString(value, out Color parsed))
                            current = parsed;
                        break;
                    case "link" when closing && openLink.HasValue:
                        TMP_LinkInfo link = openLink.Value;
                        link.linkTextLength = visible.Length - link.linkTextfirstCharacterIndex;
                        link.linkText = visible.ToString(link.linkTextfirstCharacterIndex, link.linkTextLength);
                        links.Add(link);
                        openLink = null;
                        break;
                    case "link" when !closing:
                        openLink = new TMP_LinkInfo { linkID = value, linkTextfirstCharacterIndex = visible.Length };
                        break;
                }
            }
            parsedText = visible.ToString();
            info = new TMP_TextInfo
            {
                characterCount = parsedText.Length,
                linkInfo = links.ToArray(),
                characterInfo = new TMP_CharacterInfo[parsedText.Length],
                meshInfo = new[] { new TMP_MeshInfo { colors32 = new Color32[parsedText.Length * 4] } },
            };
            for (int i = 0; i < parsedText.Length; i++)
            {
                info.characterInfo[i] = new TMP_CharacterInfo
                {
                    isVisible = !char.IsWhiteSpace(parsedText[i]),
                    vertexIndex = i * 4,
                };
                for (int vertex = 0; vertex < 4; vertex++)
                    info.meshInfo[0].colors32[i * 4 + vertex] = colors[i];
            }
        }

        /// <summary>The index of the character under a screen point, or -1.</summary>
        internal int CharacterAt(Vector3 position)
        {
            Vector3 origin = transform.position;
            int index = Mathf.FloorToInt(position.x - origin.x);
            bool onLine = position.y >= origin.y && position.y < origin.y + 1;
            return onLine && index >= 0 && index < textInfo.characterCount ? index : -1;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public static class TMP_TextUtilities
    {
        /// <summary>
        /// The camera argument is ignored in this stub, where TextMeshPro uses it to convert the
        /// screen point. The point is simply tested against the one-unit character cells of
        /// CharacterAt.
        /// </summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            int character = text.CharacterAt(position);
            TMP_LinkInfo[] links = text.textInfo.linkInfo;
            for (int i = 0; i < links.Length; i++)
                if (character >= links[i].linkTextfirstCharacterIndex && character < links[i].linkTextfirstCharacterIndex + links[i].linkTextLength)
                    return i;
            return -1;
        }

        /// <summary>True over the text's line, or over its rect where that is set larger.</summary>
        public static bool IsIntersectingRectTransform(RectTransform rectTransform, Vector3 position, Camera camera)
        {
            TMP_Text text = rectTransform.GetComponent<TMP_Text>();
            float width = System.Math.Max(rectTransform.sizeDelta.x, text == null ? 0 : text.preferredWidth);
            float height = System.Math.Max(rectTransform.sizeDelta.y, 1);
            Vector3 origin = rectTransform.position;
            return position.x >= origin.x && position.x < origin.x + width && position.y >= origin.y && position.y < origin.y + height;
        }
    }

    public class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public List<OptionData> options = new List<OptionData>();
        public int value;

        /// <summary>There is no list to open, so a click chooses the next option.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && options.Count > 0)
                value = (value + 1) % options.Count;
        }
    }
}
