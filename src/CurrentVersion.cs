/*
 * Loads the CurrentVersion asset from Resources on each call and returns its version.
 */
using UnityEngine;

public class CurrentVersion : ScriptableObject
{
	public GameVersion version;
	public static GameVersion GetVersion()
	{
		return Resources.Load<CurrentVersion> ("Data/Config/CurrentVersion").version;
	}
}
