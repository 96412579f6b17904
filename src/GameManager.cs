/*
 * Singleton hub: it holds the scene managers, the UnityEvents that other components invoke and
 * listen to, the levels, and per-level shared state such as the level index, the held sentence,
 * the assigned sentences and a GUID-to-sentence dictionary. Awake makes a session key, sets up the
 * canvases and gives a GUID to any article or sentence without one. Start begins level 0. A level
 * ends through OnLevelEnd, then CheckScore either offers RestartLevel or resumes the chat through
 * ContinueGame, and LoadNextLevel later advances the index and rebuilds the level state.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other components can rely on it from their Start onward.
    /// </summary>
    public static GameManager instance { get; private set; }
    public bool DebugMode;

    public TutorialManager tutorialManager;
    public TransitionManager transitionManager;
    public ArticleManager articleManager;
    public SearchEngine searchEngine;
    public TransitionDisplayer transitionDisplayer;
    
    /// <summary>
    /// Arguments are the level index and how many times that level has been restarted.
    /// </summary>
    public UnityEvent<int, int> LevelStart = new UnityEvent<int, int>();
    public UnityEvent<int> LevelEnded = new UnityEvent<int>();
    public UnityEvent<int> TutorialNextPanel = new UnityEvent<int>();
    public UnityEvent<Article, Sentence, FallacyType, bool> SentenceAssignedToFallacy = new UnityEvent<Article, Sentence, FallacyType, bool>();
    public UnityEvent<FallacyType, float> PlayerHoversOverFallacy = new UnityEvent<FallacyType, float>();
    public UnityEvent<string, List<string>> SubjectClicked = new UnityEvent<string, List<string>>(); 

    public UnityEvent<LinkDisplayer, Article> PlayerClickedLink = new UnityEvent<LinkDisplayer, Article>();
    public UnityEvent<Article, Sentence> SentenceClicked = new UnityEvent<Article, Sentence>();
    public UnityEvent<Article> PlayerClickedTab = new UnityEvent<Article>();

    public UnityEvent<Article, Sentence> PlayerAddedSentenceToTruthBase = new UnityEvent<Article, Sentence>();
    public UnityEvent<Article, Sentence> PlayerDeletedSentenceFromTruthBase = new UnityEvent<Article, Sentence>();


    public UnityEvent<DateTime, List<string>, List<string>, List<string>> EndPanelOpened = new UnityEvent<DateTime, List<string>, List<string>, List<string>>();
    
    public UnityEvent<DateTime> GameClose = new UnityEvent<DateTime>();

    public UnityEvent<string> PlayerOpenedArticle = new UnityEvent<string>();

    public UnityEvent<DateTime> GameStart = new UnityEvent<DateTime>();

    /// <summary>
    /// Kept in step with the GUID list by FallacyDisplayer; RestartLevel and LoadNextLevel clear
    /// only this list, so the GUID list keeps entries from earlier attempts and levels.
    /// </summary>
    public List<Sentence> sentencesAssignedToFallacies = new List<Sentence>();
    public List<string> sentencesAssignedToFallaciesGuids = new List<string>();



    public GameObject FallacyPage;
    public GameObject FallacyDefinitionPage;



    public GameObject KeyCanvas;
    public TMP_Text keyCanvasDisplayText;

    [Header("Taskbar Buttons")]
    public Button CheckScoreButton;
    public Button EndLevelButton;
    public Button RestartLevelButton;
    public Button ContinueButton;

    /// <summary>
    /// Index into levels; 0 is shown as the tutorial.
    /// </summary>
    [HideInInspector] public int levelIndex;

    public List<Level> levels;
    public GameObject gameEndPanel;

    public GameObject warningPanel;

    public string key;
    /// <summary>
    /// Set when a sentence is picked up and read by the fallacy cards; RestartLevel sets it to
    /// null.
    /// </summary>
    [HideInInspector] public Sentence clickedSentence;
    [HideInInspector] public SubjectDisplayer clickedSubject;
    [SerializeField]public List<List<Article>> articleLevel;
    public MouseIcon mouseIcon;

    
    public bool levelFinished;

    public TruthBase truthBase;
    public ScreenDisplayer screenDisplayer;
    public ErrorPanelDisplayer errorPanelDisplayer;

    public Timer timer;

    public Color highlight;

    public Canvas BrowserCanvas;
    public Canvas ChatCanvas;
    public FallacyDisplayer[] fallacies;
    

    public Button LevelEndButton;
    public TMP_Text KeyDisplayer;


    private void Awake()
    {
        // The key is shown both on the key canvas and appended to KeyDisplayer's existing text.
        key = GenerateRandomKey();
        KeyDisplayer.text = KeyDisplayer.text +"\n"+ key;
        KeyCanvas.SetActive(true);
        keyCanvasDisplayText.text = key;
        instance = this;
        if(DebugMode)
        {
            BrowserCanvas.gameObject.SetActive(true);
            ChatCanvas.gameObject.SetActive(false);
        }
        else
        {
            BrowserCanvas.gameObject.SetActive(false);
        }
        searchEngine.gameObject.SetActive(false);
        // Fills only empty GUIDs, so GUIDs already set on the assets are kept; the dictionary
        // below needs them present and distinct.
        foreach (Level level in levels)
        {
            foreach (Article article in level.articles)
            {
                if (string.IsNullOrEmpty(article.GUID))
                {
                    article.GUID = Guid.NewGuid().ToString(); // Assign the generated GUID to the GUID variable
                }
                foreach (Sentence sentence in article.sentences)
                {
                    if (string.IsNullOrEmpty(sentence.GUID))
                    {
                        sentence.GUID = Guid.NewGuid().ToString(); // Assign the generated GUID to the GUID variable
                    }
                }
            }
        }
    }

    
    string GenerateRandomKey()
    {
        // The first five characters of a formatted GUID, which are always hex digits.
        return Guid.NewGuid().ToString().Substring(0, 5);
    }

    

    

    /// <summary>
    /// Static map from sentence GUID to sentence for the current level only; Add throws if two
    /// sentences share a GUID or if it is filled without being cleared first.
    /// </summary>
    public static Dictionary<string, Sentence> dictionary = new Dictionary<string, Sentence>();
    
    

    private void Start()
    {
        LevelStart.Invoke(levelIndex, 0);
        GameStart.Invoke(System.DateTime.Now);

        // Shows the first article only when level 0 has one.
        if (levels[0].articles.Count > 0)
        {
            articleManager.DisplayArticle(levels[0].articles[0]);
        }

        for (int i = 0; i < levels[0].articles.Count; i++)
        {
            for (int j = 0; j < levels[0].articles[i].sentences.Count; j++)
            {
                dictionary.Add(levels[0].articles[i].sentences[j].GUID, levels[0].articles[i].sentences[j]);
            }
        }


        if(tutorialMode ==true)
        {
            tutorialManager.DisplaySpeechBubble(0);
            TutorialNextPanel.Invoke(0);
        }

        // EndLevelButton starts blinking through its Highlight component.
        EndLevelButton.GetComponent<Highlight>().Activate();
        levels[0].restartIndex = 0;


    }

    bool tutorialMode = true;

    

    void Update()
    {
        // Escape raises GameClose with a UTC time before quitting.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameClose.Invoke(System.DateTime.UtcNow);
            Application.Quit();
        }
        
    }

    /// <summary>
    /// The table is filled and points are collected here, so truthBase.score is ready when
    /// CheckScore compares it.
    /// </summary>
    public void OnLevelEnd()
    {
        timer.StopTime();
        screenDisplayer.gameObject.SetActive(true);
        LevelEnded.Invoke(levelIndex);
        truthBase.FillOutTable();
        truthBase.CollectPoints();
        if (levelIndex != 0)
        {
            screenDisplayer.title.text = $"Level {levelIndex}";
        }
        else
            screenDisplayer.title.text = $"Tutorial";


            // The else has no braces, so this line runs in both cases and CheckScoreButton always
            // appears.
            CheckScoreButton.gameObject.SetActive(true);
    }

    public void CheckScore()
    {

        CheckScoreButton.gameObject.SetActive(false);

        

        // Failing with restartIndex 0 or 1 offers only a restart; after two restarts, restartIndex
        // is 2, and Continue is offered as well.
        if (truthBase.score < levels[levelIndex].minPoints)
        {
            if (levels[levelIndex].restartIndex >= 2)
            {
                screenDisplayer.title.text = "Sorry, you didn't find enough facts or fallacies. Give this level another try!\n...Or you can continue";

                timer.ResetTimer();
                ContinueButton.gameObject.SetActive(true);
                RestartLevelButton.gameObject.SetActive(true);
            }
            else
            {
                screenDisplayer.title.text = "Sorry, you didn't find enough facts or fallacies. Give this level another try!\nRemember: Go through the articles thoroughly. Don't skip an article just because you found a fallacy. ";
                RestartLevelButton.gameObject.SetActive(true);
                timer.ResetTimer();
            }
        }
        else
        {
            ContinueGame();
        }

 
    }

    /// <summary>
    /// Increments restartIndex before LevelStart so that listeners get the new attempt number, then
    /// resets the UI, truth base and search engine, shows the first article and restarts the timer
    /// at timeLimitMinutes times 60, e.g. 10 minutes gives 600 seconds.
    /// </summary>
    public void RestartLevel()
    {
        timer.endLevelPanelDisplayed = false;
        levels[levelIndex].restartIndex++;
        LevelStart.Invoke(levelIndex, levels[levelIndex].restartIndex);
        RestartLevelButton.gameObject.SetActive(false);
        CheckScoreButton.gameObject.SetActive(false);
        ContinueButton.gameObject.SetActive(false);
        EndLevelButton.gameObject.SetActive(true);
        screenDisplayer.gameObject.SetActive(false);
        articleManager.DeleteAllArticlesAndTabs();
        truthBase.ResetTruthBase();
        truthBase.DeleteTableContent();
        searchEngine.ResetSearchEngine();
        articleManager.DisplayArticle(levels[levelIndex].articles[0]);
        tutorialManager.gameObject.SetActive(false);
        BrowserCanvas.gameObject.SetActive(true);
        ChatCanvas.gameObject.SetActive(false);
        timer.UpdateTimer(levels[levelIndex].timeLimitMinutes * 60);
        timer.TimerOn = true;
        EnableFallacies();
        // Clearing first is needed because Add throws on a key that is already present.
        dictionary.Clear();
        sentencesAssignedToFallacies.Clear();
        foreach (Article article in levels[levelIndex].articles)
        {
            foreach (Sentence sentence in article.sentences)
            {
                // Resets the colouring flag on every sentence of the level for the new attempt.
                sentence.colored = false;
            }
        }
        for (int i = 0; i < levels[levelIndex].articles.Count; i++)
        {
            for (int j = 0; j < levels[levelIndex].articles[i].sentences.Count; j++)
            {
                dictionary.Add(levels[levelIndex].articles[i].sentences[j].GUID, levels[levelIndex].articles[i].sentences[j]);
            }
        }
        mouseIcon.RemoveMouseIcon();
        instance.clickedSentence = null;
        
    }

    
    public void ContinueGame()
    {
        timer.endLevelPanelDisplayed = false;
        // Passing the level resets its restart count before the chat resumes on ChatManager.
        levels[levelIndex].restartIndex = 0;
        StartCoroutine(ChatManager.instance.ContinueChat());

    }

    public void OnStartLevel()
    {
        // Sets the timer only for a positive limit and never for level 1.
        if (levels[levelIndex].timeLimitMinutes > 0 && levelIndex != 1)
        {
            timer.UpdateTimer(levels[levelIndex].timeLimitMinutes * 60);
            
        }
    }

    public void LoadNextLevel()
    {
        // On the last level, the end panel is shown instead of advancing.
        if (levelIndex == levels.Count -1)
        {
            gameEndPanel.SetActive(true);
            BrowserCanvas.gameObject.SetActive(true);
            ChatCanvas.gameObject.SetActive(false);
        }
        else
        {
            timer.ResetTimer();
            RestartLevelButton.gameObject.SetActive(false);
            EndLevelButton.gameObject.SetActive(true);
            screenDisplayer.gameObject.SetActive(false);
            articleManager.DeleteAllArticlesAndTabs();
            truthBase.ResetTruthBase();
            truthBase.DeleteTableContent();
            searchEngine.ResetSearchEngine();
            tutorialManager.gameObject.SetActive(false);
            BrowserCanvas.gameObject.SetActive(true);
            ChatCanvas.gameObject.SetActive(false);
            // The increment must come before DisplayArticle, LevelStart and the dictionary
            // rebuild, because they all read the new level.
            levelIndex++;
            articleManager.DisplayArticle(levels[levelIndex].articles[0]);
            LevelStart.Invoke(levelIndex, 0);
            EnableFallacies();
            dictionary.Clear();
            sentencesAssignedToFallacies.Clear();

            
            for (int i = 0; i < levels[levelIndex].articles.Count; i++)
            {
                for (int j = 0; j < levels[levelIndex].articles[i].sentences.Count; j++)
                {
                    dictionary.Add(levels[levelIndex].articles[i].sentences[j].GUID, levels[levelIndex].articles[i].sentences[j]);
                }
            }
            // When no transition can be shown for the new level, the next chat conversation loads
            // straight away.
            if(!transitionDisplayer.TransitionCouldBeDisplayed(levels[levelIndex].transitionElement))
            {
                ChatManager.instance.LoadNextConversation();
            }
            
        }
    }

    public void SetButtonText()
    {
        TMP_Text buttonText = LevelEndButton.GetComponentInChildren<TMP_Text>();
        // The conversation is picked by the same index as the level.
        Writer writer = ChatManager.instance.conversation[levelIndex].participant; 
        buttonText.text = $"End Fact-checking and Answer " + writer.name +"...";
    }

    public void EnableFallacies()
    {
        // Cards map by position: 0 black-or-white, 1 bandwagon, 2 personal incredulity, 3 tu
        // quoque, 4 false cause. Cards are only switched on here and never off, so those from
        // earlier levels stay active.
        for(int i = 0; i < fallacies.Length; i++)
        {
            if(levels[levelIndex].blackOrWhite)
            {
                fallacies[0].gameObject.SetActive(true);
            }
            if(levels[levelIndex].bandwagon)
            {
                fallacies[1].gameObject.SetActive(true);
            }
            if(levels[levelIndex].personalIncredulity)
            {
                fallacies[2].gameObject.SetActive(true);
            }
            if(levels[levelIndex].tuQuoque)
            {
                fallacies[3].gameObject.SetActive(true);
            }
            if(levels[levelIndex].falseCause)
            {
                fallacies[4].gameObject.SetActive(true);
            }
        }
    }

    public void CloseGame()
    {
        // Like Escape in Update, this raises GameClose with a UTC time before quitting.
        GameClose.Invoke(System.DateTime.UtcNow);
        Debug.Log("Quit Game");
        Application.Quit();
    }

    void OnApplicationQuit()
    {
        
    }
}
