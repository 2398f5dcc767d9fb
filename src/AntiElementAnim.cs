/*
 * Pulses the Animator's isPlay flag. Play sets it true and schedules PlayIdle 0.1 seconds later to
 * clear it, and a repeat call restarts that delay.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AntiElementAnim : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void Play()
    {
        anim.SetBool("isPlay", true);
        // Cancels any pending PlayIdle first, so rapid calls clear the flag only 0.1 s after the
        // last call.
        CancelInvoke("PlayIdle");
        Invoke("PlayIdle", 0.1f);
    }

    private void PlayIdle()
    {
        anim.SetBool("isPlay", false);
    }
}
