/*
 * Runs an opponent's attack routine on a clock from its own CustomTime, so pausing and time scale
 * affect only this monster. After Init and StartAI, each frame checks whether the current step's
 * interval has elapsed, raises the attack or skill callback, and moves to the next step, wrapping
 * around.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(BattleMonster))]
public class OpponentAI : MonoBehaviour {

    public Action OnPerformAttack;
    public Action OnPerformSkill;

    private AttackType[] attackRoutine;
    private float attackSpeed;
    private float skillSpeed;
    private int attackIndex;

	// Attack time.
	private float attackTime;
	private float attackInterval;
    private bool isStarted;

    private BattleMonster mon;
    private CustomTime localTime;

	void Update () {
		if (isStarted && !localTime.pause)
            UpdateOpponent();
	}

    public void Init(AttackType[] attackRoutine, float attackSpeed, float skillSpeed) {
        this.attackRoutine = attackRoutine;
        this.attackSpeed = attackSpeed;
        this.skillSpeed = skillSpeed;
        attackIndex = 0;
        attackInterval = GetAttackSpeed();

        mon = GetComponent<BattleMonster>();
        localTime = GetComponent<CustomTime>();

        // A CustomTime is added when the object has none, so the later calls always have a clock
        // to read.
        if (localTime == null)
            localTime = gameObject.AddComponent<CustomTime>();
    }

    public void StartAI() {
        if (!isStarted) {
            isStarted = true;
            attackTime = localTime.time;
        }
    }

    public void StopAI() {
        isStarted = false;
    }

    public void PauseAI() {
        localTime.pause = true;
    }

    public void ResumeAI() {
        localTime.pause = false;
    }

    public void SetTimeScale(float timeScale) {
        localTime.timeScale = timeScale;
    }

    public float GetAttackTimeProgress() {
        float result = 0f;
        if (isStarted) {
			// This is the fraction of the interval that has elapsed, capped at 1: with an interval
			// of 2 and 1.5 seconds elapsed it is 0.75, and it stays 0 before StartAI.
			result = (localTime.time - attackTime) / attackInterval;
			if (result > 1f) result = 1f;
		}
        return result;
    }

    /// <summary>
    /// When the monster cannot attack or use its skill, the step and timer stay as they are, so the
    /// check repeats each frame and the action fires as soon as it is allowed.
    /// </summary>
    private void UpdateOpponent() {
        // Check attack time
        if (localTime.time - attackTime >= attackInterval) {

            // Perform action
            if (attackRoutine[attackIndex] == AttackType.NORMAL_ATTACK) {
                // Perform normal attack
                if (mon.CanAttack()) {
                    PerformAttack();
                    NextAction();
                }
            }
            else {
                // Perform skill
                if (mon.CanUseSkill()) {
                    PerformSkill();
                    NextAction();
                }
            }
        }
    }

    private float GetAttackSpeed() {
        if (attackRoutine[attackIndex] == AttackType.NORMAL_ATTACK) {
            return attackSpeed;
        }
        else  return skillSpeed;
    }

    private void NextAction() {
        attackIndex++;
        if (attackIndex >= attackRoutine.Length)
            attackIndex = 0;

        attackInterval = GetAttackSpeed();
		// The timer restarts from the moment the action happens, not from when it came due, so a
		// delayed action also pushes back the next one.
		attackTime = localTime.time;
    }

    private void PerformAttack() {
        if (OnPerformAttack != null) OnPerformAttack();
    }

	private void PerformSkill() {
        if (OnPerformSkill != null) OnPerformSkill();
    }
}
