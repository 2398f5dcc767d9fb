using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named values attached to an object, e.g. a cell's index in the list it was made from.
/// </summary>
public class CustomProperties : MonoBehaviour {

	private Dictionary<string, int> intTable = new Dictionary<string, int>();

	public void SetInt(string key, int value) {
		intTable[key] = value;
	}

	/// <summary>
	/// Returns 0 for a key never set.
	/// </summary>
	public int GetInt(string key) {
		int value;
		intTable.TryGetValue(key, out value);
		return value;
	}
}
