using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// A toggle that tells its listeners which object was selected.
/// </summary>
public class ToggleExt : Toggle {

	/// <summary>
	/// The listener is called with this toggle's gameObject each time it is turned on; turning it
	/// off calls nothing.
	/// </summary>
	public void AddSelectListener(Action<GameObject> listener) {
		onValueChanged.AddListener((bool value) => {
			if (value) {
				listener(gameObject);
			}
		});
	}
}
