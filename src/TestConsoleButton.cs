/*
 * Opens the debug console by instantiating its prefab from Resources under the scene object named
 * Canvas.
 */
using UnityEngine;

public class TestConsoleButton : MonoBehaviour
{
    #region Button Event

    public void ButtonClick_ShowConsole()
    {
        (Instantiate(Resources.Load("Console/TestConsole")) as GameObject).transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    #endregion
}
