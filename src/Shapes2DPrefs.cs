/*
 * Asset holding a pixels-per-unit setting that defaults to 100.
 */
using UnityEngine;

public class Shapes2DPrefs : ScriptableObject
{
	public float pixelsPerUnit = 100;
}
