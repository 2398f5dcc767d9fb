using UnityEngine;
using System;

/// <summary>
/// Switches parts of a screen's UI in and out through the Animator on its object: each named
/// state is an Animator bool parameter.
/// </summary>
public class UISystemController : MonoBehaviour
{
	/// <summary>
	/// Sets every given state to show, then calls the callback once.
	/// </summary>
	public	void	ActivateUI(bool _show, Action _callback, string[] _states)
	{
		Animator	animator			=	GetComponent<Animator>();
		if (_states != null)
		{
			foreach (string state in _states)
			{
				animator.SetBool(state, _show);
			}
		}

		if (_callback != null)
		{
			_callback();
		}
	}
}
