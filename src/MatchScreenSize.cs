using UnityEngine;

// resize gameoject to match screen resolution
[RequireComponent (typeof(RectTransform))]
public class MatchScreenSize : MonoBehaviour
{
		void Start ()
		{
				// Needs an object named "Canvas"; the size is copied once at Start and does not
				// follow later resolution changes.
				GetComponent<RectTransform> ().sizeDelta = GameObject.Find ("Canvas").GetComponent<RectTransform> ().sizeDelta;
		}
}
