/*
 * Shows modal message or yes/no dialogs. The static helpers instantiate the prefab under the
 * Canvas, stretch it to fill its parent, set its buttons and record it in a static list of open
 * dialogs. A button click plays the close sound, removes the dialog from the list, destroys it and
 * then runs the chosen callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class MessageDialog : MonoBehaviour
{
    public enum DialogType
    {
        MESSAGE,
        OPTION
    }

    /// <summary>
    /// Open dialogs. Each entry is added on show and removed when one of its buttons is clicked.
    /// </summary>
    private static List<MessageDialog> instanceList = new List<MessageDialog>();

    public GameObject okButton;
    public GameObject yesButton;
    public GameObject noButton;
    public Text messageText;

    private Action yesCallback;
    private Action noCallback;

    public static List<MessageDialog> GetInstanceList()
	{
		// Returns a copy, so callers can loop over it while dialogs close and remove themselves
		// from the original.
		return new List<MessageDialog>(instanceList);
	}

    public static void ShowMessage(string message, Action ok_callback = null)
    {
        ShowDialog(MessageDialog.DialogType.MESSAGE, message, ok_callback, null);
    }

    public static void ShowOption(string message, Action yes_callback = null, Action no_callback = null)
    {
        ShowDialog(MessageDialog.DialogType.OPTION, message, yes_callback, no_callback);
    }

    private static void ShowDialog(MessageDialog.DialogType dialogType, string message, Action yes_callback, Action no_callback)
    { 
		GameObject dialog = Instantiate(Resources.Load("Dialog/MessageDialog")) as GameObject;
        // Needs a scene object named Canvas. Passing false keeps the prefab's local layout instead
        // of its world position.
        dialog.transform.SetParent(GameObject.Find("Canvas").transform, false);
        // Zero offsets on both corners make the dialog fill its anchor area in the parent.
        dialog.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        dialog.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        dialog.GetComponent<MessageDialog>().Show(dialogType, message, yes_callback, no_callback);
        instanceList.Add(dialog.GetComponent<MessageDialog>());
    }

    public void Show(MessageDialog.DialogType dialogType, string message, Action yes_callback, Action no_callback)
    {
        messageText.text = message;
        yesCallback = yes_callback;
        noCallback = no_callback;

        // MESSAGE shows only the OK button, and OPTION shows yes and no.
        if (dialogType == DialogType.OPTION)
        {
            okButton.SetActive(false);
            yesButton.SetActive(true);
            noButton.SetActive(true);
        }
        else
        {
            okButton.SetActive(true);
            yesButton.SetActive(false);
            noButton.SetActive(false);
        }
    }

    #region Button Event

    /// <summary>
    /// ShowMessage passes its ok callback as yesCallback, so this handler is the only one here that
    /// can invoke it.
    /// </summary>
    public void YesButtonClick()
    {
        DestroyAndCallback(yesCallback);
    }

    public void NoButtonClick()
    {
        DestroyAndCallback(noCallback);
    }

    #endregion

    private void DestroyAndCallback (Action callback)
    {
		SoundManager.Instance.PlayCloseButtonSound();
        instanceList.Remove(this);
        // Destroy is deferred until the frame ends, so the callback below still runs on this
        // object.
        Destroy(gameObject);
        if (callback != null)
        {
            callback();
        }
    }
}
