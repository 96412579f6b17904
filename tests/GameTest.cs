// Plays the scene that the host builds, through the host's own commands. The scripts keep static
// singletons, so the tests run one at a time, each on a fresh scene.
using System.Linq;
using TMPro;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected Host host = new Host();

    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
            host.Execute(command);
    }

    /// <summary>The first object of that name outside the prefabs, active or not, in the scene's order.</summary>
    protected static GameObject Find(string name)
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects()
            .Where(root => root.name != "Prefabs").Select(root => Find(root.transform, name)).FirstOrDefault(found => found != null);
    }

    static GameObject Find(Transform each, string name)
    {
        if (each.name == name)
            return each.gameObject;
        return each.Cast<Transform>().Select(child => Find(child, name)).FirstOrDefault(found => found != null);
    }

    /// <summary>The components of that type on the children of parent, in order.</summary>
    protected static T[] Children<T>(GameObject parent)
    {
        return parent.transform.Cast<Transform>().Select(child => child.GetComponent<T>()).Where(found => found != null).ToArray();
    }

    /// <summary>Where the game writes its logs and the analysis looks for logimport/: beside the data folder.</summary>
    protected static string LogFolder => System.IO.Path.GetFullPath(System.IO.Path.Combine(Application.dataPath, ".."));

    protected static string Text(string name)
    {
        return Find(name).GetComponent<TMP_Text>().GetParsedText();
    }
}

public abstract class GameTest : SceneTest
{
    protected GameManager game;

    protected GameTest()
    {
        GameManager.dictionary.Clear();
        SearchEngine.articleLinksToBeDisplayed.Clear();
        game = Scenes.BuildGame();
        PlayerLoop.RunFrame();
    }

    protected Level Level => game.levels[game.levelIndex];

    protected Sentence Sentence(string start)
    {
        return Level.articles.SelectMany(article => article.sentences).First(sentence => sentence.text.StartsWith(start));
    }

    /// <summary>Plays the chat up to the link and opens the level's first article in the browser.</summary>
    protected void OpenArticle()
    {
        Do("wait 5", "click AnswerBox", "wait 8", "click " + Level.articles[0].articleLink, "click TutorialPanelButton");
    }
}
