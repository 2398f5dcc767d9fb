/*
 * Dialog that toggles its own GameObject. Closing plays the side button sound and calls OnClose
 * only if a handler is set.
 */
using UnityEngine;

public class GenericDialog : MonoBehaviour
{
		public System.Action OnClose;
	
		public void ButtonClick_Close ()
		{
				if (OnClose != null) {
						SoundManager.Instance.PlaySideButtonSound ();
						OnClose ();
				}
		}
	
		public void Show (bool value)
		{
				gameObject.SetActive (value);
		}
}
