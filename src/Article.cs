/*
 * Asset holding one article's metadata and its ordered sentences; ArticleDisplayer joins the
 * sentences into linked text, and ArticleManager uses the title and sprite for tabs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Article", menuName = "ScriptableObjects/Article", order = 1)]
public class Article : ScriptableObject
{
    public string GUID;
    [TextArea(3, 30)]
    public string title;
    public Sprite sprite;
    public string description;
    public string articleLink;
    public string websiteName;
    public TabDisplayer tabDisplayer;
    public List<Sentence> sentences = new List<Sentence>();
}
