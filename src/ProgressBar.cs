using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar whose fill image shows a fraction from 0 (empty) to 1 (full).
/// </summary>
public class ProgressBar : MonoBehaviour {

	public Image imgFill;

	private float value;

	/// <summary>
	/// Kept within 0..1, so an overfull or negative fraction shows a full or empty bar.
	/// </summary>
	public float Value {
		get { return value; }
		set {
			this.value = Mathf.Clamp01(value);
			imgFill.fillAmount = this.value;
		}
	}
}
