/*
 * Sole owner of the player's monster collection and the three party slots, loaded through
 * PlayerPrefsManager when Instance is first created. Every change is written back at once. Adding
 * or removing a monster rewrites the stored list and that monster's own record, and slot changes
 * rewrite the active ids and the affected monsters' IsActive state. On a first run, it seeds the
 * collection from GameConfig's initial monsters and places them in the three slots.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class MonsterManager
{
	public const int ACTIVE_MONSTER_COUNT = 3;

	private List<Monster> monsterList;

	private Monster[] activeMonsters;

	private MonsterManager ()
	{
		activeMonsters = new Monster[ACTIVE_MONSTER_COUNT];

		monsterList = PlayerPrefsManager.GetMonsterList ();

		// if there is no monster, it is the first time. Add the initial monsters and make them active
		if (monsterList.Count == 0) {
			PredefinedMonster[] initialMonsterDataList = GameConfig.instance.initialMonsterDataList;
			for (int i = 0; i < ACTIVE_MONSTER_COUNT; i++) {
				AddMonster (initialMonsterDataList [i]);
			}
			SetActiveMonster (monsterList [0], 0);
			SetActiveMonster (monsterList [1], 1);
			SetActiveMonster (monsterList [2], 2);
		} else {
			string[] activeMonIds = PlayerPrefsManager.GetActiveMonsterIds ();
			// bring the stored active monsters up to date before setting them active
			for (int i = 0; i < ACTIVE_MONSTER_COUNT; i++) {
				Monster mon = monsterList.Find (x => x.MonsterId == activeMonIds [i]);
				// An empty slot (no monster has the stored id) stays empty.
				if (mon != null) {
					// This must run before SetActiveMonster: the monster is still inactive, so
					// UpdateStats would skip it, and activating it resets its clock to now, which
					// would drop the offline time since the save.
					mon.ForceUpdateStats ();
				}
				// A null monster leaves the slot untouched, because the slot already holds null
				// and the inequality check in SetActiveMonster fails.
				SetActiveMonster (mon, i);
			}
		}
	}

	public static readonly MonsterManager Instance = new MonsterManager ();

	public Monster AddMonster (string monsterTypeId)
	{
		Monster monster = MonsterFactory.CreateMonster (monsterTypeId);
		monsterList.Add (monster);
		CommitMonsterList ();
		CommitMonster (monster);
		return monster;
	}

	public Monster AddMonster (PredefinedMonster monData)
	{
		Monster monster = MonsterFactory.CreateMonster (monData);
		monsterList.Add (monster);
		CommitMonsterList ();
		CommitMonster (monster);
		return monster;
	}

	public void RemoveMonster (Monster monster)
	{
		if (monsterList.Contains (monster)) {
			monsterList.Remove (monster);
			CommitMonsterList ();
			PlayerPrefsManager.RemoveMonster (monster.MonsterId);
			// A monster held in more than one slot is cleared from each of them.
			for (int i = 0; i < ACTIVE_MONSTER_COUNT; i++) {
				if (activeMonsters [i] == monster) {
					activeMonsters [i] = null;
					CommitActiveMonsters ();
				}
			}
		}
	}

	public List<Monster> GetMonsterList ()
	{
		// Returns a copy, so callers cannot add or remove entries in the managed list.
		return new List<Monster> (monsterList);
	}

	public void CommitMonster (Monster monster)
	{
		// Monsters not in the collection are never persisted.
		if (monsterList.Contains (monster)) {
			PlayerPrefsManager.SetMonster (monster);
		}
	}

	public Monster[] GetActiveMonsters ()
	{
		return activeMonsters;
	}

	public void SetActiveMonster (Monster monster, int position)
	{
		if (position >= 0 && position < ACTIVE_MONSTER_COUNT) {

			Monster oldMonster = activeMonsters [position];
			if (monster != oldMonster) {
				monster.IsActive = true;
				CommitMonster (monster);
				activeMonsters [position] = monster;
				CommitActiveMonsters ();

				if (oldMonster != null) {
					// The replaced monster stays active if it still occupies another slot.
					oldMonster.IsActive = activeMonsters.Contains (oldMonster);
					CommitMonster (oldMonster);
				}
			}
		}
	}

	public Monster GetFavouriteMonster ()
	{
		Monster favouriteMon = null;
		// Picks the highest use count, then the highest level; ties are broken by the first party
		// slot holding a tied monster, otherwise the first tied entry. At least one monster is
		// required.
		List<Monster> sortedList = monsterList.OrderByDescending (x => x.UseCount).ThenByDescending (x => x.Level).ToList();
		int topUseCount = sortedList [0].UseCount;
		int topLevel = sortedList [0].Level;

		sortedList = sortedList.Where (x => x.UseCount == topUseCount && x.Level == topLevel).ToList ();
	
		for (int i = 0; i < ACTIVE_MONSTER_COUNT; i++) {
			if (sortedList.Contains (activeMonsters [i])) {
				favouriteMon = activeMonsters [i];
				break;
			}
		}

		if (favouriteMon == null) {
			favouriteMon = sortedList [0];
		}

		return favouriteMon;
	}

	private void CommitActiveMonsters ()
	{
		PlayerPrefsManager.SetActiveMonsters (activeMonsters);
	}

	private void CommitMonsterList ()
	{
		PlayerPrefsManager.SetMonsterList (monsterList);
	}
}
