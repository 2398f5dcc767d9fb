/*
 * Shows a combo caption and an "x<count>" label for a given duration. Both start hidden, and each
 * new Show restarts the hide timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboText : MonoBehaviour {
	
	public GameObject captionText;
	public GameObject countText;

	private void Start(){
		Hide ();
	}
	
	public void Show (int combo, float duration) {
		captionText.SetActive(true);
		countText.SetActive(true);
		// A combo of 5 reads "x5".
		countText.GetComponent<Text>().text = "x" + combo;
		CancelInvoke("Hide");
		Invoke("Hide", duration);
	}
	
	private void Hide () {
		captionText.SetActive(false);
		countText.SetActive(false);
	}
	
}
