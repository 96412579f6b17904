/*
 * Serializable record of one session. PlayerData.Import sorts its events and casts each by
 * eventType, so every entry must be the matching concrete event class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TrackingData 
{
    public string version;
    public string pcID;
    public string key;
    public List<TrackingEvent> events = new();
}
