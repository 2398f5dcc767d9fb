/*
 * Holds a scene name in a static field readable from anywhere.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager {

    public static string loadSceneName;
}
