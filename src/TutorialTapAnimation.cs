/*
 * Pulses the object between 0.9 and 1.3 scale without end, 0.5 s each way, starting in Awake.
 * Because the tweens ignore time scale, the pulse keeps running when Time.timeScale is 0.
 */
using UnityEngine;

public class TutorialTapAnimation : MonoBehaviour
{
		Vector3	oriSize = new Vector3 (0.9f, 0.9f, 0.9f);
		Vector3 enlargeSize = new Vector3 (1.3f, 1.3f, 1.3f);
		float	time = 0.5f;
			
		void Awake ()
		{
				ScaleBig ();
		}
		
		void ScaleBig()
		{
				LeanTween.scale(gameObject, enlargeSize, time).setOnComplete(ScaleSmall).setEase(LeanTweenType.easeInOutQuad).setIgnoreTimeScale(true);
		}
		
		void ScaleSmall()
		{
				LeanTween.scale(gameObject, oriSize, time).setOnComplete(ScaleBig).setEase(LeanTweenType.easeInOutCubic).setIgnoreTimeScale(true);
		}	
}
