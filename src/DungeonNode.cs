/*
 * A map button for one dungeon. When unlocked, SetUnlock makes it clickable and shows its stars
 * and label; when locked, it shows the lock instead. A click raises OnClick with dungeonId.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DungeonNode : MonoBehaviour
{
    public string dungeonId;
    public Button button;
    public GameObject starContainer;
    public GameObject[] startList;
    public GameObject goLock;
    public GameObject goLabel;
    public Text txtLabel;

    public Action<string> OnClick;

    public void SetUnlock (bool isUnlock, int starCount, int label)
    {
        button.interactable = isUnlock;
        if (isUnlock)
        {
            for (int i = 0; i < startList.Length; i++)
            {
                // Shows stars at indexes below starCount, so with three star objects and starCount
                // 2 the first two show.
                startList[i].SetActive(i < starCount);
            }
            // Removed before it is added, so calling SetUnlock again keeps one listener.
            button.onClick.RemoveListener(new UnityEngine.Events.UnityAction(buttonClick));
            button.onClick.AddListener(new UnityEngine.Events.UnityAction(buttonClick));
        }
        starContainer.SetActive(isUnlock);
        goLock.SetActive(!isUnlock);
        goLabel.SetActive(isUnlock);
        // The label text is set even when locked, though goLabel is hidden then.
        txtLabel.text = label.ToString();
    }

    private void buttonClick ()
    {
        if (OnClick != null)
        {
            OnClick(dungeonId);
        }
    }
}
