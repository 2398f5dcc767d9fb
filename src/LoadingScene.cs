/*
 * Waits two seconds, then asynchronously loads the scene named in LoadingManager.loadSceneName.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour {
	private void Start() {
		Invoke("LoadScene", 2f);
	}

	private void LoadScene() {
		Application.LoadLevelAsync(LoadingManager.loadSceneName);
	}
}
