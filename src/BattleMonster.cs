/*
 * Holds one battle unit's stats and its active buffs, each buff being a BuffComponent added to the
 * same GameObject and tracked in buffComList. Hit points are clamped by the CurrentHp setter.
 * Dropping to zero or below marks the unit dead, destroys every buff and flags a death event that
 * LateUpdate raises once. Buff components report effects and expiry through subscribed handlers,
 * which forward them on OnBuffEffect and OnBuffEnd before an expired buff is dropped. Init must
 * run before any buff method, since it creates the list they all read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleMonster : MonoBehaviour {

	public Action<BattleMonster> OnDie;
	public Action OnAction;
	public Action<BuffComponent> OnBuffEffect;
	public Action<BuffComponent> OnBuffEnd;

	private float currentHp;
	/// <summary>
	/// Writes are clamped to the range 0 to maxHp. With maxHp 100, assigning 130 stores 100, and
	/// assigning -5 stores 0 and calls Die. Init bypasses this by writing the field directly.
	/// </summary>
	public float CurrentHp {
		get { return currentHp; }
		set {
			currentHp = value;

			if (currentHp <= 0) {
				currentHp = 0;
				Die ();
			} else if (currentHp > maxHp) {
				currentHp = maxHp;
			}
		}
	}

	private int maxHp;
	public int MaxHp {
		get { return maxHp; }
		set { maxHp = value; }
	}

	private float attack;
	public float Attack {
		get { return attack; }
		set { attack = value; }
	}

	private float defense;
	public float Defense {
		get { return defense; }
		set { defense = value; }
	}

	private Element elementType;
	public Element ElementType {
		get { return elementType; }
	}

	private Skill skill;
	public Skill Skill {
		get { return skill; }
	}

	private bool isDead;
	public bool IsDead {
		get { return isDead; }
	}

	/// <summary>
	/// Created by Init; holds every live BuffComponent of this unit.
	/// </summary>
	List<BuffComponent> buffComList;

	public void Init(int hp, float attack, float defense, Element elementType, Skill skill) {
		maxHp = hp;
		currentHp = hp;
		this.attack = attack;
		this.defense = defense;
		this.elementType = elementType;
		this.skill = skill;

		buffComList = new List<BuffComponent> ();
	}

	public void AddBuff(BuffType buffType, float value, float duration, int attackCount, float interval, string effectPath) {
		if (!isDead) {
			// Non-stackable types replace earlier buffs of the same type, while stackable ones add
			// another component alongside them.
			if (! BuffHelper.IsStackable (buffType)) {
				RemoveBuff (buffType);
			}

			BuffComponent buffCom = gameObject.AddComponent<BuffComponent> ();
			buffCom.Init (buffType, value, duration, attackCount, interval, effectPath);
			buffCom.OnBuffEnd += ProcessBuffEnd;
			buffCom.OnBuffEffect += ProcessBuffEffect;

			buffComList.Add (buffCom);
		}
	}

	public void RemoveBuff(BuffType buffType) {
		// Matches are gathered into a separate list first, so the member list can be changed while
		// walking them.
		List<BuffComponent> buffComList = this.buffComList.FindAll (x => x.BuffType == buffType);

		for (int i = buffComList.Count - 1; i >= 0; i--) {
			BuffComponent buffComponent = buffComList [i];
			this.buffComList.Remove (buffComponent);
			Destroy (buffComponent);
		}
	}

	public bool ContainsBuff(BuffType buffType) {
		return buffComList.Any (x => x.BuffType == buffType);
	}

	public List<BuffComponent> GetBuffs(BuffType buffType) {
		return buffComList.FindAll (x => x.BuffType == buffType);
	}

	//---------------------------------

	public bool CanAttack() {
		return ! buffComList.Any (x => x.BuffType == BuffType.Stun);
	}

	public bool CanUseSkill() {
		return skill != null && ! buffComList.Any (x => x.BuffType == BuffType.Stun);
	}
		
	public bool IsDisabled() {
		return buffComList.Any(x => x.BuffType == BuffType.Stun);
	}
		
	//---------------------------------

	public void PerformAttack() {
		if (OnAction != null) {
			OnAction ();
		}
	}

	public void PerformSkill() {
		if (OnAction != null) {
			OnAction ();
		}
	}

	//------

	bool isDeadDispatch = false;

	/// <summary>
	/// Death is raised here rather than inside Die, so OnDie fires once, in the LateUpdate that
	/// follows the hit point change.
	/// </summary>
	void LateUpdate() {
		if (isDeadDispatch) {
			isDeadDispatch = false;

			if (OnDie != null) {
				OnDie (this);
			}
		}
	}

	void ProcessBuffEnd(BuffComponent buffCom) {
		if (OnBuffEnd != null) {
			OnBuffEnd (buffCom);
		}

		// Handlers see the buff before it leaves the list and its component is destroyed.
		this.buffComList.Remove (buffCom);
		Destroy (buffCom);
	}

	void ProcessBuffEffect(BuffComponent buffCom) {
		if (OnBuffEffect != null) {
			OnBuffEffect (buffCom);
		}
	}

	void ClearBuffList() {
		for (int i = buffComList.Count - 1; i >= 0; i--) {
			Destroy (buffComList [i]);
		}


		buffComList.Clear ();
	}

	void Die() {
		// isDead guards against a second death: later damage still clamps hit points at 0 but
		// raises nothing.
		if (!isDead) {
			isDead = true;
			isDeadDispatch = true;

			ClearBuffList ();
		}
	}

	public override string ToString ()
	{
		return string.Format ("[BattleMonster: CurrentHp={0}, MaxHp={1}, Attack={2}, Defense={3}, ElementType={4}, Skill={5}, IsDead={6}]", CurrentHp, MaxHp, Attack, Defense, ElementType, Skill, IsDead);
	}
}
