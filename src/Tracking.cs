/*
 * Records gameplay as a list of typed events and writes them to a JSON file when the application
 * quits. TrackingEvent is the base record, holding the event kind and a UTC time, and each
 * subclass adds the fields one kind of action needs. In Start, TrackingSystem subscribes one
 * handler per GameManager or ChatManager event, and each handler appends a new record to
 * data.events. OnApplicationQuit stamps the run details, copies each enum to text and serializes
 * the whole list with type names, so each record keeps its subclass fields in the file.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
public class TrackingEvent
{
    /// <summary>
    /// The kind is set by each handler in TrackingSystem, not by the subclass, so the pairing
    /// between record class and kind lives there; TutorialNextPanel records, for example, are
    /// tagged TutorialMode.
    /// </summary>
    public EventType eventType;
    /// <summary>
    /// Left empty until OnApplicationQuit fills it with the enum name, so the file shows a readable
    /// kind beside the enum, which Json.NET writes as a number by default.
    /// </summary>
    public string eventTypeString;
    /// <summary>
    /// Set when the record is built; the game-open, end-panel, game-close and chat handlers
    /// overwrite it with the time passed by their event.
    /// </summary>
    public DateTime timeStamp = DateTime.UtcNow;

    // possible eventTypes:
    // enter new level
    // start tutorial
    // player clicked on a sentence in article
    // player assigned sentence to fallacy
    // player selects a subject in subject selection
    // player clicks on a link
    // player opens an article in new window
    // player adds sentence to truth base
    // player exits the game
    public enum EventType
    {
        LevelStarted,
        LevelEnded,
        TutorialMode,
        TutorialEnded,
        SentenceClicked,
        FallacyClicked,
        FallacyHover,
        SubjectClicked,
        LinkClicked,
        ArticleOpened,
        TabClicked,
        SentenceAddedToTruthBase,
        SentenceDeletedFromTruthBase,
        GameClosed,
        GameOpened,
        ChatOpened,
        ChatClosed,
        EndPanelOpened,
    }
}

[Serializable]
public class LevelStarted : TrackingEvent
{
    public int levelIndex;
    public int restartNumber;

}

[Serializable]
public class LevelEnded : TrackingEvent
{
    public int levelIndex;
}

[Serializable]
public class LevelSkipped : TrackingEvent
{
    public int levelIndex;
    public bool skipped; //yes or no
}

[Serializable]
public class TutorialNextPanel : TrackingEvent
{
    public int panelIndex;
}

[Serializable]
public class PlayerClickedSentence : TrackingEvent
{
    public string clickedSentenceGuid;
    public string articleGuid;
    public string sentenceText;
    public string gUID;
}

[Serializable]
public class PlayerClickedFallacy : TrackingEvent
{
    public FallacyType fallacyType;
    public string assignedSentenceGuid;
    public string articleGuid;
    public string gUID;
    /// <summary>
    /// Passed in by the SentenceAssignedToFallacy event; the check that decides it happens in the
    /// caller.
    /// </summary>
    public bool isCorrect;
}

[Serializable]
public class PlayerHoversOverFallacy : TrackingEvent
{
    public FallacyType hoveredFallacy;
    public float hoverTime;
}

[Serializable]
public class PlayerClickedSubject : TrackingEvent
{
    public string clickedSubjectID;
    /// <summary>
    /// Holds the list object passed with the event, not a copy, so later changes to that list show
    /// up when the file is written.
    /// </summary>
    public List<string> loadedArticleGuids;
}

[Serializable]
public class PlayerClickedLink : TrackingEvent
{
    public string clickedLink;
    public string loadedArticleGuid;
}

[Serializable]
public class PlayerClickedTab : TrackingEvent
{
    public string openedArticleGuid;

}

public class PlayerOpenedArticle : TrackingEvent
{
    public string openedArticleGuid;
}

[Serializable]
public class PlayerAddedSentenceToTruthBase : TrackingEvent
{
    public string addedSentenceGuid;
    public string articleGuid; //of article the sentence was clicked 
    public string content;
    public string gUID;
    public bool isCorrect; //implies if sentence true or relevant
}

[Serializable]
public class PlayerDeletedSentenceFromTruthBase : TrackingEvent
{
    public string deletedSentenceGuid;
    public string articleGuid;
    public string content;
    public string gUID;
}

[Serializable]
public class GameClosed : TrackingEvent
{
}

[Serializable]
public class GameOpened : TrackingEvent

{
}

[Serializable]
public class ChatOpened : TrackingEvent
{
    public int conversationIndex;
}

[Serializable]
public class ChatClosed : TrackingEvent
{
    public int conversationIndex;
}

[Serializable]
public class EndPanelOpened : TrackingEvent
{
    /// <summary>
    /// These four lists are the objects passed by EndPanelOpened and GameManager, held by reference
    /// until the file is written at quit.
    /// </summary>
    public List<string> playerCorrectFacts;
    public List<string> playerIncorrectFacts;
    public List<string> assignedToFallacies;
    public List<string> unassigned;
    /// <summary>
    /// Computed in the EndPanelOpened handler below, not taken from TruthBase.
    /// </summary>
    public int score;
}

public class TrackingSystem : MonoBehaviour
{
    /// <summary>
    /// Shared buffer that all handlers append to; it lives only in memory until OnApplicationQuit
    /// writes it.
    /// </summary>
    public TrackingData data = new TrackingData();

    /// <summary>
    /// GameManager.instance must already exist when this runs, and events raised before these
    /// subscriptions are not recorded.
    /// </summary>
    public void Start()
    {
        // Each handler builds a record tagged with its kind and adds it to data.events, so the
        // list order is the order the events fired.
        GameManager.instance.LevelStart.AddListener(delegate (int levelIndex, int restartNumber) {
            data.events.Add(new LevelStarted()
            {
                eventType = TrackingEvent.EventType.LevelStarted,
                levelIndex = levelIndex,
                restartNumber = restartNumber
            });
        });
        GameManager.instance.LevelEnded.AddListener(delegate (int levelIndex) {
            data.events.Add(new LevelEnded()
            {
                eventType = TrackingEvent.EventType.LevelEnded,
                levelIndex = levelIndex,
            });
        });
        // Uses the time carried by GameStart instead of the construction time.
        GameManager.instance.GameStart.AddListener(delegate (DateTime timeStamp) {
            data.events.Add(new GameOpened()
            {
                eventType = TrackingEvent.EventType.GameOpened, timeStamp = timeStamp
            });
        });
        GameManager.instance.TutorialNextPanel.AddListener(delegate (int panelIndex) {
            data.events.Add(new TutorialNextPanel()
            {
                eventType = TrackingEvent.EventType.TutorialMode,
                panelIndex = panelIndex
            });
        });

        // The sentence GUID goes into both clickedSentenceGuid and gUID.
        GameManager.instance.SentenceClicked.AddListener(delegate (Article article, Sentence clickedSentence) {
            data.events.Add(new PlayerClickedSentence()
            {
                eventType = TrackingEvent.EventType.SentenceClicked,
                clickedSentenceGuid = clickedSentence.GUID,
                articleGuid = article.GUID,
                sentenceText = clickedSentence.text,
                gUID = clickedSentence.GUID
            });
        });
        GameManager.instance.SentenceAssignedToFallacy.AddListener(delegate (Article article, Sentence clickedSentence, FallacyType fallacyType, bool isCorrect) {
            data.events.Add(new PlayerClickedFallacy()
            {
                eventType = TrackingEvent.EventType.FallacyClicked,
                fallacyType = fallacyType,
                assignedSentenceGuid = clickedSentence.GUID,
                articleGuid = article.GUID,
                gUID = clickedSentence.GUID,
                isCorrect = isCorrect,
            });
        });

        GameManager.instance.PlayerHoversOverFallacy.AddListener(delegate (FallacyType fallacyType, float hoverTime) {
            data.events.Add(new PlayerHoversOverFallacy()
            {
                eventType = TrackingEvent.EventType.FallacyHover,
                hoveredFallacy = fallacyType,
                hoverTime = hoverTime,
            });
        });
        GameManager.instance.SubjectClicked.AddListener(delegate (string clickedSubject, List<string> loadedArticles) {
            data.events.Add(new PlayerClickedSubject()
            {
                eventType = TrackingEvent.EventType.SubjectClicked,
                loadedArticleGuids = loadedArticles,
                clickedSubjectID = clickedSubject
            });
        });
        GameManager.instance.PlayerOpenedArticle.AddListener(delegate (string openedArticle) {
            data.events.Add(new PlayerOpenedArticle()
            {
                eventType = TrackingEvent.EventType.ArticleOpened,
                openedArticleGuid = openedArticle
            });
        });
        // Records the text shown in the displayer's url field, not a value taken from the Article.
        GameManager.instance.PlayerClickedLink.AddListener(delegate (LinkDisplayer linkDisplayer, Article article) {
            data.events.Add(new PlayerClickedLink()
            {
                eventType = TrackingEvent.EventType.LinkClicked,
                clickedLink = linkDisplayer.url.text,
                loadedArticleGuid = article.GUID
            });
        });
        GameManager.instance.PlayerClickedTab.AddListener(delegate (Article article) {
            data.events.Add(new PlayerClickedTab()
            {
                eventType = TrackingEvent.EventType.TabClicked,
                openedArticleGuid = article.GUID
            });
        });
        GameManager.instance.PlayerAddedSentenceToTruthBase.AddListener(delegate (Article article, Sentence sentence) {
            // A sentence counts as correct here if it is either true or a relevant fact, so a
            // false but relevant one is still marked correct.
            bool isTrueOrRelevant = sentence.isTrue || sentence.isRelevantFact;
            data.events.Add(new PlayerAddedSentenceToTruthBase()
            {
                eventType = TrackingEvent.EventType.SentenceAddedToTruthBase,
                addedSentenceGuid = sentence.GUID,
                articleGuid = article.GUID,
                content = sentence.text,
                gUID = sentence.GUID,
                isCorrect = isTrueOrRelevant
            });
        });
        GameManager.instance.PlayerDeletedSentenceFromTruthBase.AddListener(delegate (Article article, Sentence sentence) {
            data.events.Add(new PlayerDeletedSentenceFromTruthBase()
            {
                eventType = TrackingEvent.EventType.SentenceDeletedFromTruthBase,
                deletedSentenceGuid = sentence.GUID,
                articleGuid = article.GUID,
                content = sentence.text,
                gUID = sentence.GUID,
            });
        });

        GameManager.instance.EndPanelOpened.AddListener(delegate (DateTime timeStamp, List<string> correctlyAssigned, List<string> incorrectlyAssigned, List<string> unassigend) {
            // Correct picks plus the number of fallacy-assigned GUIDs minus incorrect picks; with
            // 3 correct, 2 assigned and 1 incorrect this gives 3 + 2 - 1 = 4. The fallacy list is
            // read from GameManager, not from the event.
            int score  = correctlyAssigned.Count +
                                        GameManager.instance.sentencesAssignedToFallaciesGuids.Count -
                                        incorrectlyAssigned.Count; 
            data.events.Add(new EndPanelOpened()
            {
                eventType = TrackingEvent.EventType.EndPanelOpened,
                playerCorrectFacts = correctlyAssigned,
                playerIncorrectFacts = incorrectlyAssigned,
                unassigned = unassigend,
                score = score,
		assignedToFallacies = GameManager.instance.sentencesAssignedToFallaciesGuids,
                timeStamp = timeStamp
            });
        });
        GameManager.instance.GameClose.AddListener(delegate (DateTime timeStamp) {
            data.events.Add(new GameClosed()
            {
                eventType = TrackingEvent.EventType.GameClosed,
                timeStamp = timeStamp,
            });
        });
        // Chat listeners are added only when the chat canvas is active at Start; if it is hidden
        // then, chat open and close events are never recorded here.
        if (GameManager.instance.ChatCanvas.gameObject.activeSelf) {
            ChatManager.instance.ChatOpened.AddListener(delegate (DateTime timeStamp, int conversationIndex) {
                data.events.Add(new ChatOpened()
                {
                    eventType = TrackingEvent.EventType.ChatOpened,
                    timeStamp = timeStamp,
                    conversationIndex = conversationIndex,
                });
            });
            ChatManager.instance.ChatClosed.AddListener(delegate (DateTime timeStamp, int conversationIndex) {
                data.events.Add(new ChatClosed()
                {
                    eventType = TrackingEvent.EventType.ChatClosed,
                    timeStamp = timeStamp,
                    conversationIndex = conversationIndex,
                });
            });
        }

    }

    public void OnApplicationQuit()
    {
        // Run details are set at quit, so they reflect the values at that moment.
        data.version = "1.0.0";
        data.pcID = SystemInfo.deviceName;
        data.key = GameManager.instance.key;
        // TypeNameHandling.All writes a $type entry for each object, which lets a reader rebuild
        // each event as its subclass rather than as TrackingEvent.
        var settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All
        };

        // Must run before serializing, or eventTypeString is empty in every record.
        data.events.ForEach(x => x.eventTypeString = x.eventType.ToString());
        var json = JsonConvert.SerializeObject(data, Formatting.Indented, settings);
        // The UTC quit time in the file name keeps runs on the same device apart unless two quit
        // within the same second.
        var dateTime = DateTime.UtcNow.ToString("yyyy-MM-dd-HH-mm-ss");
        string path = Application.dataPath + "/../trackingData_" + data.pcID + "_" + dateTime + ".json";
        Debug.Log(path);
        try
        {
            // If this write throws, the message is logged and the same JSON is written again under
            // a name without the device name; a failure of that second write is not caught.
            File.WriteAllText(path, json);
        }
        catch (Exception e)
        {

            Debug.Log(e.Message);
            path = Application.dataPath + "/../trackingData_" + dateTime + ".json";
            File.WriteAllText(path, json);

        }

    }
}
