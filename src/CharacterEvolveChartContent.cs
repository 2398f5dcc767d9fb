/*
 * Each time the object is enabled, sets the RectTransform's left offset to 0 and its right offset
 * to the current sizeDelta width.
 */
using UnityEngine;

public class CharacterEvolveChartContent : MonoBehaviour
{
		void OnEnable ()
		{
				RectTransform rectTransform = GetComponent<RectTransform>();
				Vector2 oMin = rectTransform.offsetMin;
				Vector2 oMax = rectTransform.offsetMax;
				
				oMin.x = 0f;
				oMax.x = rectTransform.sizeDelta.x;
				
				rectTransform.offsetMin = oMin;
				rectTransform.offsetMax = oMax;
		}
}
