/*
 * Stores the IDs of a shown message and runs the callbacks registered through DismissMessage when
 * DismissOnClick fires, so registration must happen before the click.
 */
using GameSparks.Api.Messages;
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxView : MonoBehaviour
{
    public Text messageText;

    private string messageID;
    private System.Action onDismissCallback;
    private string requestID;
    private string senderID;

    public string MessageID {
        get {
            return this.messageID;
        }
        set {
            this.messageID = value;
        }
    }

    public string RequestID {
        get {
            return this.requestID;
        }
        set {
            this.requestID = value;
        }
    }

    public string SenderID {
        get {
            return this.senderID;
        }
        set {
            this.senderID = value;
        }
    }

    public void DismissMessage(System.Action onDismiss = null) {
        // Removing before adding keeps one entry per delegate, so repeated registration of the
        // same callback still runs it once.
        this.onDismissCallback -= onDismiss;
        this.onDismissCallback += onDismiss;
    }

    public void DismissOnClick() {
        // Null until a callback is registered, so a click does nothing.
        if (this.onDismissCallback != null) {
            this.onDismissCallback();
        }
    }
}
