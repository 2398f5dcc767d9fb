/*
 * Runs one buff on a BattleMonster, ended by time, by a count of the monster's actions, or by
 * both. Init stores the settings and start times and, when attackCount is positive, subscribes to
 * the monster's OnAction. Each Update fires OnBuffEffect at every interval and ends the buff once
 * duration has passed. Each OnAction counts toward attackCount. EndBuff sets isEnded, which stops
 * Update processing, unsubscribes and raises OnBuffEnd.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BattleMonster))]
public class BuffComponent : MonoBehaviour
{
    private BuffType buffType;
    private float value;
    private float duration;
    private int attackCount;
    private float interval;
    private string effectPath;
    private float startTime;
    private float lastTime;
    private int currentCount;
    private bool isEnded;

    public Action<BuffComponent> OnBuffEnd;
    public Action<BuffComponent> OnBuffEffect;

    public BuffType BuffType { get { return buffType; } }
    public float Value { get { return value; } }
    public float Duration { get { return duration; } }
    public float AttackCount { get { return attackCount; } }
    public float Interval { get { return interval; } }
    public string EffectPath { get { return effectPath; } }

    private void Update()
    {
        if (!isEnded)
        {
            ProcessBuff();
        }
    }

    private void OnDestroy()
    {
        // Unsubscribes on destroy so the monster's OnAction keeps no handler pointing at this
        // removed component.
        GetComponent<BattleMonster>().OnAction -= new Action(ProcessMonAction);
    }

    public void Init (BuffType buffType, float value, float duration, int attackCount, float interval, string effectPath)
    {
        this.buffType = buffType;
        this.value = value;
        this.duration = duration;
        this.attackCount = attackCount;
        this.interval = interval;
        this.effectPath = effectPath;
        startTime = Time.time;
        lastTime = Time.time;
        currentCount = 0;
        isEnded = false;

        // An attackCount of zero or less leaves the action count out, so only time can end the
        // buff.
        if (attackCount > 0)
        {
            // Removing first keeps a single handler when Init runs again on the same component.
            GetComponent<BattleMonster>().OnAction -= new Action(ProcessMonAction);
            GetComponent<BattleMonster>().OnAction += new Action(ProcessMonAction);
        }
    }

    private void ProcessBuff ()
    {
        if (interval > 0)
        {
            ProcessBuffInterval();
        }
        // A duration of zero or less sets no time limit, so the buff ends only through the action
        // count, if one was set.
        if (duration > 0)
        {
            ProcessTimeBuffEnd();
        }
    }

    private void ProcessBuffInterval ()
    {
        if (Time.time - lastTime >= interval)
        {
            // Advances by exactly one interval rather than to Time.time, so ticks keep to the
            // schedule. With interval 1 and a check at 1.3 s, lastTime becomes 1 and the next tick
            // is due at 2. At most one tick fires per frame.
            lastTime += interval;
            DispatchEvent(OnBuffEffect);
        }
    }

    private void ProcessTimeBuffEnd ()
    {
        if (Time.time - startTime > duration)
        {
            EndBuff();
        }
    }

    private void ProcessMonAction()
    {
        currentCount++;
        if (currentCount >= attackCount)
        {
            EndBuff();
        }
    }

    private void EndBuff ()
    {
        isEnded = true;
        GetComponent<BattleMonster>().OnAction -= new Action(ProcessMonAction);
        DispatchEvent(OnBuffEnd);
    }

    private void DispatchEvent (Action<BuffComponent> eventAction)
    {
        if (eventAction != null)
        {
            eventAction(this);
        }
    }
}
