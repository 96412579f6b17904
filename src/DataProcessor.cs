/*
 * Reads exported tracking logs and prints a per-player level summary to the Unity console. On
 * Start, each .json file in the logimport folder beside the data path is deserialized into
 * TrackingData with type names honored. Each result is wrapped in a PlayerData through Import and
 * collected in playerDatas. WriteOutTestData then walks each player's level infos and logs
 * completion, skipping, duration in seconds and restart count.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using static Level;

public class DataProcessor : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is available before any Start runs.
    /// </summary>
    public static DataProcessor instance;
    public List<PlayerData> playerDatas = new List<PlayerData>();
    public List<Level> levels = new List<Level>();

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        ImportPlayerData();
        // Order matters: writing reads playerDatas, which the import fills.
        WriteOutTestData();
        
    }

    public void ImportPlayerData()
    {
        Debug.Log("Importing player data");
        Debug.Log(Application.dataPath + "/../logimport/");

        // Load player data from disk
        var files = Directory.GetFiles(Application.dataPath + "/../logimport/", "*.json");
        foreach (string file in  files)
        {
            // TrackingSystem writes the logs with TypeNameHandling.All, so each event is read back
            // as the concrete class that its type name gives.
            JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
            TrackingData trackingData = JsonConvert.DeserializeObject<TrackingData>(File.ReadAllText(file), settings);
            PlayerData playerData = new PlayerData();
            playerData.Import(trackingData);
            playerDatas.Add(playerData);
        }

        Debug.Log("Import ended");

    }

    public void WriteOutTestData()
    {
        Debug.Log("Writing out stuff....");

        // Data that consists of information is :

        // Did the player finish the level.
        // Needed Duration from player to complete a level.

        foreach (PlayerData player in playerDatas)
        {
            Debug.Log("Writing for player " + player.data.pcID);
            foreach (PlayerData.LevelInfo info in player.levelinfos)
            {
                // An incomplete level still gets the duration line below, so its duration is
                // logged either way.
                if (!info.completed)
                {
                    Debug.Log("Player " + player.data.pcID + " did not complete level " + info.levelIndex);
                }
                if (info.skipped == true)
                {
                    Debug.Log("Level: " + info.level.name + " was skipped");
                }
                Debug.Log(
                    "Player " + player.data.pcID + " needed " 
                    + info.levelDuration + " seconds to complete level " 
                    + info.levelIndex + "Level: " 
                    + info.level.name + string.Format(" Restarted {0} amount of times", info.restartNumber)
                    );
            }
        }
        Debug.Log("Writing out stuff ended");
    }
}
