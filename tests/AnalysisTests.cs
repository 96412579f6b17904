/*
 * Plays a session through the GameTest helpers, then checks what the analysis scene reads back
 * from its tracking log. Analyse ends the session with Escape, moves the trackingData_*.json logs
 * into a fresh logimport folder, builds the analysis scene with the console redirected, runs one
 * frame and returns the one player record with the printed text. The tests compare per-level
 * records, the truth-base sentences and the summary line.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AnalysisTests : GameTest
{
    /// <summary>Quits the game with Escape, moves its log into logimport/ and runs the analysis scene on it.</summary>
    static (PlayerData player, string output) Analyse()
    {
        // Clearing logimport first means the analysis sees only this session's logs.
        string folder = LogFolder;
        string import = Path.Combine(folder, "logimport");
        if (Directory.Exists(import))
            Directory.Delete(import, true);
        Directory.CreateDirectory(import);
        new Host().Execute("key Escape");
        foreach (string log in Directory.GetFiles(folder, "trackingData_*.json"))
            File.Move(log, Path.Combine(import, Path.GetFileName(log)));

        TextWriter console = Console.Out;
        var output = new StringWriter();
        // Debug here writes to Console, so redirecting Console.Out captures what the analysis
        // frame logs.
        Console.SetOut(output);
        try
        {
            DataProcessor processor = Scenes.BuildAnalysis();
            PlayerLoop.RunFrame();
            // Single throws unless the logs give exactly one player.
            return (processor.playerDatas.Single(), output.ToString());
        }
        finally
        {
            Console.SetOut(console);
            Directory.Delete(import, true);
        }
    }

    [Fact]
    public void APlayedSessionGivesEachLevelsSummary()
    {
        OpenArticle();
        Do("click Hair grows", "click Notebook", "click EndLevelButton", "click CheckScoreButton", "click RestartButton", "click Colds are caused", "click Notebook",
            "click Hair grows", "click Notebook", "wait 2", "click EndLevelButton", "click CheckScoreButton");
        var (player, output) = Analyse();
        // Level 0 is ended, restarted and ended again, so two records are expected: restart 0 with
        // score 1, then restart 1 with score 2.
        Assert.Equal(new[] { (0, 0, true, 1), (0, 1, true, 2) }, player.levelinfos.Select(info => (info.levelIndex, info.restartNumber, info.completed, info.levelScore)));
        PlayerData.LevelInfo restarted = player.levelinfos[1];
        Assert.Equal((float)(restarted.timeLevelEnded - restarted.timeLevelStarted).TotalSeconds, restarted.levelDuration);
        Assert.Equal(new[] { Sentence("Hair grows").GUID, Sentence("Colds are caused").GUID, Sentence("Hair grows").GUID }, player.correctAddedSentencesToTheTruthBase);
        Assert.Contains("Player " + SystemInfo.deviceName + " needed " + restarted.levelDuration + " seconds to complete level 0Level: Tutorial Restarted 1 amount of times", output);
    }

    [Fact]
    public void ASessionClosedInALevelGivesItAsNotCompleted()
    {
        // With nothing played, the Escape inside Analyse closes the session mid-level, giving one
        // record that is not completed but has a positive duration.
        var (player, output) = Analyse();
        PlayerData.LevelInfo level = player.levelinfos.Single();
        Assert.Equal(0, level.levelIndex);
        Assert.False(level.completed);
        Assert.True(level.levelDuration > 0);
        Assert.Equal((float)(level.timeLevelEnded - level.timeLevelStarted).TotalSeconds, level.levelDuration);
        Assert.Contains("did not complete level 0", output);
    }

    [Fact]
    public void ALevelEndedWithAnEmptyNotebookIsListedOnceAsCompleted()
    {
        OpenArticle();
        Do("click EndLevelButton");
        var (player, _) = Analyse();
        Assert.True(player.levelinfos.Single().completed);
    }
}
