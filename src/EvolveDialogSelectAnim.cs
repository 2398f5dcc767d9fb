/*
 * Mirrors the attached Toggle's on/off state into the Animator's IsSelected bool.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Toggle))]
[RequireComponent (typeof(Animator))]
public class EvolveDialogSelectAnim : MonoBehaviour
{
		private Toggle		toggle;
		private Animator	animator;
		
		void Start ()
		{
				toggle = GetComponent<Toggle> ();
				animator = GetComponent<Animator> ();
				
				toggle.onValueChanged.AddListener (OnValueChanged_Toggle);
				// Applying the current value once syncs the animator before any change event
				// fires.
				OnValueChanged_Toggle (toggle.isOn);
		}

		void OnValueChanged_Toggle (bool value)
		{
				animator.SetBool ("IsSelected", value);
		}
}
