// The host's start: builds the scene that the first argument names (none: the game, "analyze":
// the log analysis, "samples": the stand-alone components), then runs one frame after each command
// read from standard input until quit or the end of the input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "game";
        if (scene == "analyze")
            Scenes.BuildAnalysis();
        else if (scene == "samples")
            Scenes.BuildSamples();
        else
            Scenes.BuildGame();
        var host = new Host();
        PlayerLoop.RunFrame();
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
            host.Execute(line);
        Application.Quit();
    }
}
