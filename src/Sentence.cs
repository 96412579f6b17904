/*
 * Serializable data for one article sentence: its text, fallacy type, subject and truth flags.
 * Each construction gets a new GUID.
 */
using System;
using UnityEngine;

[Serializable]
public class Sentence
{
    //GUID to seperate identical objects in a json file
    public string GUID;//Used to identify sentences
    [TextArea(3, 30)]
    public string text;

    public FallacyType FallacyType;//Use the fallacyType enum to select what 
    public Subject subject;

    public bool isTrue;//if the sentence the true/not true
    public bool isRelevantFact;//Used to check if the fact is relevant to the topic
    public bool colored;

    public Sentence()
    {
        GUID = Guid.NewGuid().ToString();
    }
}
