/*
 * Rotates a gauge needle from 65° down to -65° as SetValue goes from 0 to 1, and briefly swaps the
 * normal graphic for the hit graphic when the value reaches 1.
 */
using UnityEngine;

public class AttackTimer : MonoBehaviour
{
		public GameObject	goNormal;
		public GameObject	goHit;
		
		public Transform		trnNeedle;
		private float		minAngle = 65f;
		private float		maxAngle = -65f;

		void Start ()
		{
				ShowNormal ();
				trnNeedle.localEulerAngles = new Vector3 (0, 0, minAngle);
		}

		public void SetValue (float value)
		{
				if (value >= 0 && value <= 1) {
						float range = maxAngle - minAngle;
						// Example: value 0.5 gives 65 + 0.5 × -130 = 0°. Values outside 0–1 leave
						// the needle where it was.
						float angle = minAngle + (value * range);
						trnNeedle.localEulerAngles = new Vector3 (0, 0, angle);

						if (value >= 1) {
								PlayHit ();
						}
				}
		}
		
		void PlayHit()
		{
				ShowHit();
				// Cancelling first restarts the 0.2 s revert timer, so repeated hits keep the hit
				// graphic showing.
				CancelInvoke("ShowNormal");
				Invoke("ShowNormal", 0.2f);
		}
		
		void ShowNormal()
		{
				goNormal.SetActive(true);
				goHit.SetActive(false);
		}
		
		void ShowHit()
		{
				goNormal.SetActive(false);
				goHit.SetActive(true);
		}
}
