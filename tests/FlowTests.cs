/*
 * Drives whole levels through clicks and waits: truth-base scoring, the end screen, restarts and
 * continuing, the timer running out, moving on to the next level and quitting with a session log.
 * The constructor has already played the chat to the link and opened the first article, so each
 * test starts in the browser on the tutorial level. A sentence is picked by clicking its start and
 * then Notebook or a fallacy name; EndLevelButton scores the picks and CheckScoreButton moves on.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class FlowTests : GameTest
{
    public FlowTests()
    {
        OpenArticle();
    }

    /// <summary>Two true facts: a score of 3, the tutorial's minimum.</summary>
    void PassTutorial()
    {
        // Going by the end-screen test, the first pick is worth +2 and the second +1.
        Do("click Colds are caused", "click Notebook", "click Hair grows", "click Notebook", "click EndLevelButton", "click CheckScoreButton");
    }

    [Fact]
    public void TheTimerCountsDownAndEndsTheLevelOnce()
    {
        int ended = 0;
        game.LevelEnded.AddListener(level => ended++);
        // Restart puts the timer back to the full limit; 0.9 s is under one second, so it still
        // reads 05:00.
        Do("click EndLevelButton", "click CheckScoreButton", "click RestartButton", "wait 0.9");
        Assert.Equal("05:00", Text("Timer"));
        Do("wait 60");
        Assert.Equal("04:00", Text("Timer"));
        // Reset so that only the ending caused by the timer is counted.
        ended = 0;
        // 0.9 + 60 + 241 s pass the five-minute limit by about 1.9 s.
        Do("wait 241");
        Assert.Equal(1, ended);
        Assert.True(game.screenDisplayer.gameObject.activeSelf);
        Assert.False(game.EndLevelButton.gameObject.activeSelf);
        // Five more seconds must not end the level a second time.
        Do("wait 5");
        Assert.Equal(1, ended);
    }

    [Fact]
    public void BelowTheMinimumRestartIsOfferedAndContinueAfterTwoRestarts()
    {
        Do("click EndLevelButton");
        Assert.Equal("You have not added any sentences to the truth base! :o", Text("DisplayText"));
        Assert.True(Find("DisplayText").activeSelf);
        Do("click CheckScoreButton");
        Assert.True(game.RestartLevelButton.gameObject.activeSelf);
        Assert.False(game.ContinueButton.gameObject.activeSelf);
        // The second failed check, after one restart, still hides Continue.
        Do("click RestartButton", "click EndLevelButton", "click CheckScoreButton");
        Assert.False(game.ContinueButton.gameObject.activeSelf);
        // After two restarts the third failed check offers both continuing and restarting.
        Do("click RestartButton", "click EndLevelButton", "click CheckScoreButton");
        Assert.True(game.ContinueButton.gameObject.activeSelf);
        Assert.True(game.RestartLevelButton.gameObject.activeSelf);
        Do("click ContinueButton", "wait 3");
        Assert.True(game.ChatCanvas.gameObject.activeSelf);
        // Continuing puts the restart count back to zero and resumes the chat.
        Assert.Equal(0, Level.restartIndex);
        Assert.Contains("So, is it true?", Children<MessageDisplayer>(Find("ConversationContainer(Clone)")).Select(bubble => bubble.message.text));
    }

    [Fact]
    public void AScoreAtTheMinimumGoesOnToTheChat()
    {
        PassTutorial();
        Assert.Equal(Level.minPoints, game.truthBase.score);
        Assert.False(game.RestartLevelButton.gameObject.activeSelf);
        Assert.True(game.ChatCanvas.gameObject.activeSelf);
        Assert.False(game.BrowserCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void TheEndScreenListsEachRowWithItsPoints()
    {
        // Three notebook facts, the same bandwagon sentence added to the notebook and then to
        // Bandwagon, and one sentence assigned to Black or White; the end screen lists a row per
        // entry plus one unassigned row for each missed item.
        Do("click Colds are caused", "click Notebook", "click Hair grows", "click Notebook", "click Cold air alone", "click Notebook",
            "click Everybody knows", "click Notebook", "click Everybody knows", "click Bandwagon",
            "click Wet Hair Makes You Ill", "click Either you dry", "click Black or White", "click EndLevelButton");
        // Each row is reduced to its label, the sentence text before the first " - ", and its
        // point text.
        var rows = Children<EndScreenEntry>(game.truthBase.parent).Select(row => (row.FactOrFallacy.text, row.sentence.text.Split(" - ")[0], row.pointIndicator.text));
        Assert.Equal(new[]
        {
            ("Fact", "Colds are caused by viruses, not by wet hair. ", "+2"),
            ("Fact", "Hair grows about a centimetre a month. ", "+1"),
            ("Fact", "Cold air alone gives you a cold. ", "-1"),
            ("Fact: Bandwagon", "Everybody knows that wet hair makes you sick. ", "-1"),
            ("Fact: Bandwagon", "Everybody knows that wet hair makes you sick. ", "-1"),
            ("Fallacy: BlackOrWhite", "Either you dry your hair or you will catch a cold. ", "+1"),
            ("Unassigned (Fallacy )", "Not Found", ""),
            ("Unassigned ( Fact)", "Not Found", ""),
        }, rows);
        Assert.Equal("Score: \n3", Text("Score"));
        Assert.Equal("Points Lost: \n2", Text("PointsLost"));
        Assert.Equal("Fallacies/ Facts missed: \n2", Text("PointsMissed"));
        Assert.Equal("Time \n05:01", Text("Time"));
        Assert.Equal("Tutorial", Text("EndTitle"));
    }

    [Fact]
    public void CompareTruthScoresAPickList()
    {
        // Filling the pick list directly tests CompareTruth without clicks or the end screen.
        game.truthBase.playerTruthCollection.AddRange(new[] { Sentence("Colds are caused"), Sentence("Hair grows"), Sentence("Cold air alone") });
        game.truthBase.CompareTruth();
        Assert.Equal(1, game.truthBase.amountOfCorrectProofs);
        Assert.Equal(1, game.truthBase.amountOfIncorrectProofs);
        Assert.Equal(0, game.truthBase.score);
        Assert.Equal(2, game.truthBase.correctAnswers.Count);

        // Totals add up: one more true but irrelevant pick brings the score below zero.
        game.truthBase.playerTruthCollection.Add(Sentence("Brushing wet hair"));
        game.truthBase.CompareTruth();
        Assert.Equal(-1, game.truthBase.score);
    }

    [Fact]
    public void AFalseNotebookPickLowersTheScoreBelowZero()
    {
        // A single false fact is enough to show a negative score on the end screen, before
        // CheckScoreButton.
        Do("click Cold air alone", "click Notebook", "click EndLevelButton");
        Assert.Equal("Score: \n-1", Text("Score"));
        Assert.Equal(-1, game.truthBase.score);
    }

    [Fact]
    public void RestartResetsTheLevel()
    {
        // Touches everything a restart must undo: a fallacy assignment, a search and its result
        // link, a notebook fact, a last sentence clicked but not placed, and the end screen.
        Do("click Either you dry", "click Black or White", "click Colds", "wait 1", "click SearchButton", "click https://www.sciencedaily.org/colds",
            "click Cold air alone", "click Notebook", "click A cold spreads", "click EndLevelButton", "click CheckScoreButton", "click RestartButton");
        Assert.Equal(1, Level.restartIndex);
        Assert.False(game.mouseIcon.hasItem);
        Assert.Empty(game.truthBase.sentenceAddedToTruthBase);
        // Only the SubjectInformation child survives; the added truth-base entries are gone.
        Assert.Equal(new[] { "SubjectInformation" }, Children<Transform>(game.truthBase.displayTextPrefabParent).Select(child => child.name));
        Assert.Empty(Children<Transform>(game.searchEngine.subjectParent));
        Assert.Empty(Children<Transform>(game.searchEngine.linkParent));
        Assert.Empty(SearchEngine.articleLinksToBeDisplayed);
        // The tab row is back to the search engine and a single tab, which shows the first
        // article.
        Assert.Equal(new[] { "SearchEngine", "Tab(Clone)" }, Children<Transform>(game.articleManager.tabParent).Select(child => child.name));
        Assert.Equal(Level.articles[0].title, game.articleManager.displayedArticles.Single().title.text);
        Assert.Empty(game.sentencesAssignedToFallacies);
        Assert.False(Sentence("Cold air alone").colored);
        // The remaining time is compared with the full limit in seconds, to one decimal place.
        Assert.Equal(Level.timeLimitMinutes * 60, game.timer.TimeLeft, 1);
        Assert.True(game.timer.TimerOn);
        Assert.False(game.screenDisplayer.gameObject.activeSelf);
        Assert.True(game.fallacies[0].gameObject.activeSelf && game.fallacies[1].gameObject.activeSelf);
    }

    [Fact]
    public void TheNextLevelFollowsTheConversationAndTheTransition()
    {
        PassTutorial();
        // The waits let the chat play and the reply send; ending the conversation moves to level 1
        // and shows its transition before any chat.
        Do("wait 5", "click AnswerBox", "wait 5", "click EndConversationButton");
        Assert.Equal(1, game.levelIndex);
        Assert.True(game.transitionDisplayer.gameObject.activeSelf);
        Assert.Equal(Level.transitionElement.title, Text("TransitionTitle"));
        Assert.True(game.timer.InfoScreen.activeSelf);
        Assert.True(game.fallacies.All(fallacy => fallacy.gameObject.activeSelf));
        Assert.Equal("End Fact-checking and Answer Alex...", Text("EndLevelButtonLabel"));
        Assert.Equal(Level.articles[0].title, game.articleManager.currentArticleBeingDisplayed.title.text);

        // After the transition the chat opens with the second conversation's reply ready in the
        // answer box.
        Do("click TransitionButton", "wait 5");
        Assert.False(game.transitionDisplayer.gameObject.activeSelf);
        Assert.True(game.ChatCanvas.gameObject.activeSelf);
        Assert.Equal(ChatManager.instance.conversation[1].messages[1].text, Text("AnswerText"));
        Do("click AnswerBox", "wait 8", "click " + Level.articles[0].articleLink);
        Assert.True(game.timer.TimerOn);

        // One fact and one Personal Incredulity pick pass the second level; ending its
        // conversation shows the game end panel over the browser.
        Do("click Ships vanish", "click Notebook", "click I cannot imagine", "click Personal Incredulity", "click EndLevelButton", "click CheckScoreButton",
            "wait 5", "click AnswerBox", "wait 5", "click EndConversationButton");
        Assert.True(game.gameEndPanel.activeSelf);
        Assert.True(game.BrowserCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void EscapeQuitsAndWritesTheSessionLog()
    {
        string folder = LogFolder;
        // Older logs are removed so that Single finds just the one this run writes.
        foreach (string old in Directory.GetFiles(folder, "trackingData_*.json"))
            File.Delete(old);
        Do("click Colds are caused", "click Notebook", "key Escape");
        Assert.True(Application.isQuitting);
        string log = Directory.GetFiles(folder, "trackingData_" + SystemInfo.deviceName + "_*.json").Single();
        JObject data = JObject.Parse(File.ReadAllText(log));
        File.Delete(log);
        Assert.Equal(game.key, (string)data["key"]);
        Assert.Equal(SystemInfo.deviceName, (string)data["pcID"]);
        // Json.NET writes the event list under $values; TutorialMode entries are dropped so the
        // order check ignores them.
        Assert.Equal(new[] { "LevelStarted", "GameOpened", "ArticleOpened", "ChatOpened", "SentenceClicked", "SentenceAddedToTruthBase", "GameClosed" },
            data["events"]["$values"].Select(entry => (string)entry["eventTypeString"]).Where(type => type != "TutorialMode"));
    }
}
