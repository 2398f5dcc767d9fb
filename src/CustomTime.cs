using UnityEngine;

/// <summary>
/// A clock of its own for one object: it runs on the game's frame time times its own timeScale,
/// and stands still while paused.
/// </summary>
public class CustomTime : MonoBehaviour {

	/// <summary>
	/// Seconds this clock has run since it was added.
	/// </summary>
	public float time;
	public bool pause;
	public float timeScale = 1f;

	void Update() {
		if (!pause) {
			time += Time.deltaTime * timeScale;
		}
	}
}
