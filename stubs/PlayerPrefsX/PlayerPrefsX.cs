// Stand-in for PlayerPrefsX: bools kept as 0/1 ints on UnityEngine.PlayerPrefs.
using UnityEngine;

public class PlayerPrefsX
{
	public static void SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}

	/// <summary>False when the key was never set.</summary>
	public static bool GetBool(string name)
	{
		return PlayerPrefs.GetInt(name, 0) == 1;
	}
}
