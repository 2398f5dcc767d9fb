/*
 * Drives the child "Root" Animator through its integer "state": 0 idle, 1 happy, 2 hit and lose;
 * happy and hit return to idle after a delay.
 */
using UnityEngine;

public class MonAnim : MonoBehaviour {

	Animator anim;

	public float happyTime = 1f;
	public float hitTime = 1f;

	void Awake() {
		anim = transform.Find ("Root").GetComponent<Animator> ();
	}

	public void PlayHappy () {
		SetState (1);
		BackToIdle (happyTime);
	}

	public void PlayHit() {
		SetState (2);
		BackToIdle (hitTime);
	}

	public void PlayLose() {
		CancelInvoke ("PlayIdle");
		SetState (2);
	}

	void BackToIdle(float delay) {
		// Cancelling first keeps only the latest timer, so a quick second hit restarts the full
		// delay.
		CancelInvoke ("PlayIdle");
		Invoke ("PlayIdle", delay);
	}

	void PlayIdle() {
		SetState (0);
	}

	void SetState(int state) {
		anim.SetInteger ("state", state);
	}
}
