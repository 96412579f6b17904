/*
 * Rebuilds a per-level summary from one recorded session. Import sorts the session's tracking
 * events by time, then walks them once. It opens a LevelInfo on each level start, closes it on
 * level end, writes the score when the end panel opens, and keeps an unfinished level if the game
 * closes. Fallacy clicks and truth-base additions go into correct and wrong GUID lists as they
 * occur. Import only appends to the public fields, so a second import into the same component adds
 * onto the first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerData : MonoBehaviour
{
       public TrackingData data;
       public float totalPlayTime;
       public List<LevelInfo> levelinfos = new();
       public List<string> wronglyAssignedFallacies = new();
       public List<string> correctAssignedFallacies = new();
       public List<string> wronglyAddedSentencesToTheTruthBase = new();
       public List<string> correctAddedSentencesToTheTruthBase = new();

    public void Import(TrackingData _data)
    {
        data = _data;

        //Sort events by timestamp first
        data.events = data.events.OrderBy(x => x.timeStamp).ToList();
        // Session length from the earliest to the latest event, in seconds. Events 750 seconds
        // apart give 750. The list needs at least one event, since an empty list makes the index
        // throw.
        totalPlayTime = (float)(data.events[^1].timeStamp - data.events[0].timeStamp).TotalSeconds;
        // The level currently open. It is null between levels, so later events can tell whether
        // one is running.
        LevelInfo tempLevelInfo = null;
        for (int i = 0; i < data.events.Count; i++)
        {
            if (data.events[i].eventType == TrackingEvent.EventType.LevelStarted)
            {
                tempLevelInfo = new LevelInfo();
                tempLevelInfo.timeLevelStarted = data.events[i].timeStamp;
                tempLevelInfo.levelIndex = ((LevelStarted)data.events[i]).levelIndex;
                tempLevelInfo.restartNumber = ((LevelStarted)data.events[i]).restartNumber;
                tempLevelInfo.level = DataProcessor.instance.levels[tempLevelInfo.levelIndex];
            }
            else if (data.events[i].eventType == TrackingEvent.EventType.LevelEnded)
            {
                // An end event with no open level leaves tempLevelInfo null. The resulting
                // exception is logged here and that end event is skipped.
                try
                {
                    if (tempLevelInfo.levelIndex != ((LevelEnded)data.events[i]).levelIndex)
                    {
                        Debug.LogError("Something went terribly wrong");
                    }
                    tempLevelInfo.timeLevelEnded = data.events[i].timeStamp;
                    tempLevelInfo.levelDuration = (float)(tempLevelInfo.timeLevelEnded - tempLevelInfo.timeLevelStarted).TotalSeconds;
                    // The level is listed now but still held in tempLevelInfo, so the score
                    // written at the later EndPanelOpened event lands on this same listed object.
                    levelinfos.Add(tempLevelInfo);
                }
                catch (Exception exception)
                {
                    Debug.LogError(exception.Message);
                }
            }

            // Each click adds its event's gUID to one list by isCorrect. Repeats are kept, in time
            // order.
            if (data.events[i].eventType == TrackingEvent.EventType.FallacyClicked)
            {
                PlayerClickedFallacy tempFallacyClicked = (PlayerClickedFallacy)data.events[i];
                if (!tempFallacyClicked.isCorrect)
                {
                    wronglyAssignedFallacies.Add(tempFallacyClicked.gUID);
                }
                else
                {
                    correctAssignedFallacies.Add(tempFallacyClicked.gUID);
                }
            }

            if (data.events[i].eventType == TrackingEvent.EventType.SentenceAddedToTruthBase)
            {
                PlayerAddedSentenceToTruthBase tempSentencesAdded = (PlayerAddedSentenceToTruthBase)data.events[i];
                if (!tempSentencesAdded.isCorrect)
                {
                    wronglyAddedSentencesToTheTruthBase.Add(tempSentencesAdded.gUID);
                }
                else
                {
                    correctAddedSentencesToTheTruthBase.Add(tempSentencesAdded.gUID);
                }
            }

            // Writing the score closes the level. Clearing tempLevelInfo stops a later GameClosed
            // from adding it again.
            if (data.events[i].eventType == TrackingEvent.EventType.EndPanelOpened)
            {
                EndPanelOpened endPanelOpened = (EndPanelOpened)data.events[i];
                tempLevelInfo.levelScore = endPanelOpened.score;
                tempLevelInfo = null;
            }

            // A level still open when the game closes is kept but marked not completed, with the
            // close time as its end; a level already ended and listed stays as it is.
            if (data.events[i].eventType == TrackingEvent.EventType.GameClosed && tempLevelInfo != null && !levelinfos.Contains(tempLevelInfo))
            {
                tempLevelInfo.completed = false;
                tempLevelInfo.timeLevelEnded = data.events[i].timeStamp;
                tempLevelInfo.levelDuration = (float)(tempLevelInfo.timeLevelEnded - tempLevelInfo.timeLevelStarted).TotalSeconds;
                levelinfos.Add(tempLevelInfo);
            }
        }


    }

    public class LevelInfo
    {
        public int levelIndex;
        public int levelScore;
        public DateTime timeLevelStarted;
        public DateTime timeLevelEnded;
        public float levelDuration;
        public int restartNumber;
        public bool completed = true;
        public Level level;
        public bool skipped;
    }

}
