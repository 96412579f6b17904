/*
 * ScriptableObject asset for one level: its articles, the fallacy cards to enable, the time limit
 * in minutes, the minimum score needed to pass and a restart count.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Level", menuName = "ScriptableObjects/Level", order = 1)]
public class Level : ScriptableObject
{
    public string GUID;

    public TransitionElement transitionElement;
    public List<Article> articles = new List<Article>();
    public bool personalIncredulity;
    public bool bandwagon;
    public bool falseCause;
    public bool blackOrWhite;
    public bool tuQuoque;
    public float timeLimitMinutes = 10;
    public int minPoints;
    /// <summary>
    /// Changed at run time by GameManager: incremented on each restart and set to 0 on continue or
    /// load.
    /// </summary>
    public int restartIndex;
    public bool skipped;
    
}
