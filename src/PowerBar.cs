/*
 * Sets both halves of a power bar to one value and shows the element icon, glow and level badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerBar : MonoBehaviour
{
		public Text		txtLevel;
		public GameObject	goLevel;
		public GameObject	goGrow;
		public GameObject	goIcon;
	
		public Image		imgElement;
		public ProgressBar	barLeft;
		public ProgressBar	barRight;
		
		public void SetBar (float barValue, Sprite elementIcon, int powerLevel, bool isActive)
		{
				barLeft.Value = barRight.Value = barValue;
				imgElement.sprite = elementIcon;
				txtLevel.text = powerLevel.ToString ();
				goGrow.SetActive (isActive);
				goIcon.SetActive (isActive);
				// The level badge and text hide at power level 0 or below. The glow and icon
				// follow isActive separately.
				goLevel.SetActive (powerLevel > 0);
				txtLevel.gameObject.SetActive (powerLevel > 0);
		}
}
