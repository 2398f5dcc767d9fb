using UnityEngine;

public class DungeonTutorial : MonoBehaviour {

	public void OnButtonBattleClick(string dungeonId) {

		// Get dungeon cost.
		int dungeonCost = DungeonManager.GetDungeonData(dungeonId).staminaCost;
		
		// Deduct stamina.
		if (UserData.Instance.Stamina >= dungeonCost) {
			// Stamina is deducted only when the full cost is available, so it never goes below
			// zero here.
			UserData.Instance.Stamina -= dungeonCost;

			// Set current dungeon
			DungeonManager.SetCurrentDungeon(dungeonId);

			// Go to battle scene.
			AddMonUseCount();
			// Use counts are committed before the scene load, since the load replaces this scene.
			Application.LoadLevel("BattleSceneTutorial");
		}
		else MessageDialog.ShowMessage("Insufficient stamina to enter dungeon.", null);
	}

	/// <summary>
	/// Increments use count for all active monsters.
	/// </summary>
	private void AddMonUseCount() {
		// Each monster is committed one at a time after its count rises.
		Monster[] mons = MonsterManager.Instance.GetActiveMonsters();
		foreach (Monster mon in mons) {
			mon.UseCount++;
			MonsterManager.Instance.CommitMonster(mon);
		}
	}
}
