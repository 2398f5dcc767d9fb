/*
 * Dialog that shows or hides itself. Its close button plays a sound and fires OnClose only when a
 * listener is attached.
 */
using UnityEngine;

public class ElementChartDialog : MonoBehaviour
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
