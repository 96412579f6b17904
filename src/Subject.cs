/*
 * Asset holding a subject's shown description and the ID used to compare subjects.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Subject", menuName = "ScriptableObjects/Subject", order = 1)]
public class Subject : ScriptableObject
{
    public string subjectDescription;
    public string subjectID;
}
