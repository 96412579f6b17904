/*
 * Drives the game's browser through GameTest's text commands (click, rclick, hover and wait on
 * object names, sentence starts or coordinates) and checks the resulting state. The tests cover
 * picking article sentences onto the pointer, naming fallacies, the notebook, the search engine
 * with its subjects and results, and the tabs. xUnit builds a new instance for each test, so the
 * constructor opens the article before every one of them.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BrowserTests : GameTest
{
    /// <summary>
    /// The colour tag the article puts before a picked sentence; the tests look for it directly
    /// ahead of the sentence's text.
    /// </summary>
    const string Picked = "<color=#B663B7>";

    public BrowserTests()
    {
        OpenArticle();
    }

    string ArticleText => game.articleManager.currentArticleBeingDisplayed.displayText.text;

    [Fact]
    public void PickingColoursTheSentenceAndPutsItOnThePointer()
    {
        Sentence first = Sentence("Either you dry"), second = Sentence("Hair grows");
        Do("click Either you dry");
        Assert.Contains(Picked + first.text, ArticleText);
        Assert.True(game.mouseIcon.hasItem);
        Assert.Equal(game.mouseIcon.defaultImage, game.mouseIcon.mouseIconImage.sprite);

        // Picking a second sentence moves the colour off the first, so only one sentence is marked
        // at a time.
        Do("click Hair grows");
        Assert.DoesNotContain(Picked + first.text, ArticleText);
        Assert.Contains(Picked + second.text, ArticleText);
        Assert.Same(second, game.clickedSentence);

        // A right click on empty space at 5,5 drops the held sentence and removes every picked
        // colour.
        Do("rclick 5 5");
        Assert.DoesNotContain(Picked, ArticleText);
        Assert.False(game.mouseIcon.hasItem);
        Assert.Null(game.clickedSentence);

        ArticleDisplayer article = game.articleManager.currentArticleBeingDisplayed;
        // With hover colouring off, hovering a link and then empty space must leave no highlight;
        // the flag is turned back on before the next hover.
        article.doesColorChangeOnHover = false;
        Do("hover Hair grows", "hover 5 5");
        Assert.False(article.isLinkHighlighted);
        article.doesColorChangeOnHover = true;

        Do("hover Colds are caused");
        TMP_Text text = game.articleManager.currentArticleBeingDisplayed.displayText;
        int character = text.GetParsedText().IndexOf("Colds are caused");
        // Each parsed character owns four vertex colours, so its first sits at four times its
        // index in the tag-free text.
        Assert.Equal((Color32)game.articleManager.currentArticleBeingDisplayed.hoverColor, text.textInfo.meshInfo[0].colors32[character * 4]);
    }

    [Fact]
    public void NamingTheFallacyRecordsItAndOpensTheSearchEngine()
    {
        Sentence sentence = Sentence("Either you dry");
        Do("hover Black or White");
        Assert.Equal("BlackOrWhite", Text("FallacyTitle"));
        Assert.Equal(game.fallacies[0].description, Text("FallacyText"));
        // The outline is checked only after leaving the fallacy, coming back and waiting 0.2
        // seconds.
        Do("hover Notebook", "wait 0.04", "hover Black or White", "wait 0.2");
        Assert.True(game.fallacies[0].outline.enabled);

        Do("click Either you dry", "click Black or White");
        Assert.Equal(new[] { sentence }, game.sentencesAssignedToFallacies);
        // A sentence named with a fallacy takes a different colour tag from Picked.
        Assert.Contains("<color=#7B2E43>" + sentence.text, ArticleText);
        Assert.False(game.mouseIcon.hasItem);
        Assert.True(game.searchEngine.gameObject.activeSelf);
        Assert.Equal("Colds", game.searchEngine.subjectsBeingDisplayed.Single().displayedText.text);
        Assert.Equal("Sleeping with Wet Hair.txt", Text("NotebookTitle"));
        Assert.Equal("Colds\n", Text("SubjectInformation"));
    }

    [Fact]
    public void AWrongFallacyCostsTenSecondsAndKeepsTheSentence()
    {
        float before = game.timer.TimeLeft;
        Do("click Everybody knows", "click Black or White");
        // A wrong fallacy takes exactly 10 off TimeLeft. The sentence stays on the pointer with
        // the cross sprite, which is back to default by 0.6 seconds, and can then be named
        // correctly.
        Assert.Equal(before - 10, game.timer.TimeLeft);
        Assert.Equal(game.mouseIcon.crossSprite, game.mouseIcon.mouseIconImage.sprite);
        Assert.True(game.mouseIcon.hasItem);
        Assert.Empty(game.sentencesAssignedToFallacies);
        Do("wait 0.6");
        Assert.Equal(game.mouseIcon.defaultImage, game.mouseIcon.mouseIconImage.sprite);
        Do("click Bandwagon");
        Assert.Single(game.sentencesAssignedToFallacies);
    }

    [Fact]
    public void ANamedSentenceCannotBePickedAndNamedAgain()
    {
        // After naming and returning to the article tab, clicking the named sentence picks
        // nothing, so the later fallacy click costs no time and adds nothing.
        Do("click Either you dry", "click Black or White", "click Wet Hair Makes You Ill", "click Either you dry");
        Assert.False(game.mouseIcon.hasItem);
        Assert.Null(game.clickedSentence);
        float before = game.timer.TimeLeft;
        Do("click Black or White");
        Assert.Equal(before, game.timer.TimeLeft);
        Assert.Single(game.sentencesAssignedToFallacies);
    }

    [Fact]
    public void TheNotebookTakesEachSentenceOnceAndDeletesIt()
    {
        Sentence fact = Sentence("Colds are caused");
        Do("click Colds are caused", "click Notebook");
        Assert.Equal("Article: Wet Hair Makes You Ill - ", Text("EntryTitle"));
        Assert.Equal("\n" + fact.text + "\n", Text("EntryText"));
        Assert.False(game.mouseIcon.hasItem);

        // Noting the same sentence twice opens the error panel with its sound, while the truth
        // base and its display keep one entry; the panel is closed at the end.
        Do("click Colds are caused", "click Notebook");
        Assert.True(game.errorPanelDisplayer.gameObject.activeSelf);
        Assert.True(game.errorPanelDisplayer.sound.isPlaying);
        Assert.Equal(new[] { fact }, game.truthBase.sentenceAddedToTruthBase);
        Assert.Single(Children<TruthBaseDisplayText>(game.truthBase.displayTextPrefabParent));
        Do("click ErrorPanelButton");
    }

    [Fact]
    public void ADeletedEntryTakesTheColourOffItsSentence()
    {
        Sentence fact = Sentence("Hair grows");
        Do("click Hair grows", "click Notebook");
        Assert.False(Find("DeleteButton").activeSelf);
        Do("hover EntryText");
        Assert.True(Find("DeleteButton").activeSelf);
        // The alpha is compared to 38/255 at a precision of three decimal places.
        Assert.Equal(38 / 255f, Find("HoverPanel").GetComponent<Image>().color.a, 3);
        Do("click DeleteButton");
        Assert.Empty(game.truthBase.sentenceAddedToTruthBase);
        Assert.Null(Find("NotebookEntry(Clone)"));
        Assert.False(fact.colored);
        Assert.DoesNotContain(Picked, ArticleText);
    }

    [Fact]
    public void SearchingASubjectListsItsArticlesOnce()
    {
        // The subject blinks: its colour at 1.5 seconds must differ from its colour half a second
        // later.
        Do("click Either you dry", "click Black or White", "wait 1.5");
        SubjectDisplayer subject = game.searchEngine.subjectsBeingDisplayed.Single();
        Color blink = subject.displayedText.color;
        Do("wait 0.5");
        Assert.NotEqual(blink, subject.displayedText.color);

        // Clicking a subject fills the search field over time; the search button is disabled at
        // 0.1 seconds and enabled again after another second.
        Do("click Colds", "wait 0.1");
        Assert.False(game.searchEngine.searchButton.interactable);
        Do("wait 1");
        Assert.Equal("Colds", Text("SearchField"));
        Assert.True(game.searchEngine.searchButton.interactable);
        Do("click SearchButton");
        Assert.StartsWith("About 2 results", Text("Results"));
        Assert.Equal(new[] { "How Colds Spread", "Wet Hair Makes You Ill" }, Children<LinkDisplayer>(game.searchEngine.linkParent).Select(link => link.title.text));

        Do("click How Colds Spread");
        Assert.Equal("How Colds Spread", game.articleManager.currentArticleBeingDisplayed.title.text);
        Assert.False(game.searchEngine.gameObject.activeSelf);
        // Naming a fallacy in the second article adds another subject; searching Wet hair
        // afterwards lists three results.
        Do("click Millions of people", "click Bandwagon", "click Wet hair", "wait 0.1", "click Subject(Clone)", "wait 1");
        Assert.Equal("Colds", Text("SearchField"));
        Do("click Wet hair", "wait 1", "click SearchButton");
        Assert.StartsWith("About 3 results", Text("Results"));
        Assert.Equal(3, Children<LinkDisplayer>(game.searchEngine.linkParent).Length);
    }

    [Fact]
    public void TheSameSubjectTwiceShowsTheWarning()
    {
        // The second naming brings a subject that is already listed, so the warning shows and the
        // list keeps one subject.
        Do("click Either you dry", "click Black or White", "click Wet Hair Makes You Ill", "click Everybody knows", "click Bandwagon");
        Assert.True(game.warningPanel.activeSelf);
        Assert.True(game.warningPanel.GetComponent<AudioSource>().isPlaying);
        Assert.Single(game.searchEngine.subjectsBeingDisplayed);
        Do("click WarningPanelButton");
    }

    [Fact]
    public void TabsSwitchPagesAndAResultOpensOnce()
    {
        Do("click Either you dry", "click Black or White", "click Colds", "wait 1", "click SearchButton", "click https://www.sciencedaily.org/colds");
        Assert.Equal(2, game.articleManager.displayedArticles.Count);
        Do("click SearchEngine");
        Assert.True(game.searchEngine.gameObject.activeSelf);
        // Opening the same result again reuses its page: two articles remain and the tab parent
        // keeps three children.
        Do("click https://www.sciencedaily.org/colds");
        Assert.Equal(2, game.articleManager.displayedArticles.Count);
        Assert.Equal(3, game.articleManager.tabParent.transform.childCount);

        // Clicking a tab while holding a sentence empties the pointer and leaves only that article
        // active.
        Do("click A cold spreads", "click Wet Hair Makes You Ill");
        Assert.False(game.mouseIcon.hasItem);
        Assert.Equal("Wet Hair Makes You Ill", game.articleManager.currentArticleBeingDisplayed.title.text);
        Assert.Single(game.articleManager.displayedArticles, article => article.gameObject.activeSelf);
        Do("click FallacyPageTab");
        Assert.True(game.FallacyPage.activeSelf);
        Do("click FallacyDefinitionTab");
        Assert.True(game.FallacyDefinitionPage.activeSelf);
        Assert.False(game.FallacyPage.activeSelf);

        // Hovering a tab shows its title in ToolTip; moving onto Notebook hides it.
        Do("hover How Colds Spread");
        Assert.Equal("How Colds Spread", Text("ToolTip"));
        Do("hover Notebook");
        Assert.False(Find("ToolTip").activeSelf);
    }
}
