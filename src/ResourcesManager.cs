using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads sprites from Resources and keeps each one found, so a path is read once.
/// </summary>
public static class ResourcesManager {

	private static Dictionary<string, Sprite> spriteTable = new Dictionary<string, Sprite>();

	/// <summary>
	/// Returns null when no sprite is at the path; a miss is not kept, so a later call tries again.
	/// </summary>
	public static Sprite GetSprite(string path) {
		Sprite sprite;
		if (spriteTable.TryGetValue(path, out sprite) && sprite != null) {
			return sprite;
		}

		sprite = Resources.Load<Sprite>(path);
		if (sprite != null) {
			spriteTable[path] = sprite;
		}
		return sprite;
	}
}
