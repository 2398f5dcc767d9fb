using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>The scene table's entries for the battles.</summary>
	public static partial class Scenes
	{
		static void BattleScene()
		{
			Canvas();
			BattleScripts();
		}

		/// <summary>
		/// The tutorial's overlay has slots and a power bar of its own, which calls the battle's skill; goSlot2, goSlot3
		/// and goPowerBar reveal the battle's own. Its result dialog leads on, through the tutorial's home button, to the
		/// main screen's tutorial.
		/// </summary>
		static void BattleSceneTutorial()
		{
			Canvas();
			BattleScene battle = BattleScripts();
			TutorialBattle tutorial = battle.gameObject.AddComponent<TutorialBattle>();
			tutorial.goSlot2 = battle.battleSlots[1].gameObject;
			tutorial.goSlot3 = battle.battleSlots[2].gameObject;
			tutorial.goPowerBar = battle.powerBar.gameObject;
			tutorial.goPowerBar2 = Child(battle, "goPowerBar2");
			tutorial.powerBar = Child(tutorial.goPowerBar2.transform, "powerBar", typeof(PowerBar)).GetComponent<PowerBar>();
			OnClick(tutorial.powerBar.gameObject, battle.ButtonClick_Skill);
			Linked(tutorial);
			tutorial.battleSlots = Slots(tutorial.goMyMons.transform, "TutorialSlot");
			BottomPanelTutorial home = battle.resultDialog.gameObject.AddComponent<BottomPanelTutorial>();
			foreach (GameObject button in new[] { battle.resultDialog.okButton, battle.resultDialog.closeButton })
				OnClick(button, () => { tutorial.ButtonClick_Next(); home.ButtonClick_Home(); });
		}

		static BattleScene BattleScripts()
		{
			BattleScene battle = Linked(Scripts(typeof(BattleScene)).GetComponent<BattleScene>());
			battle.battleSlots = Slots(battle.transform, "Slot");
			for (int i = 0; i < 3; i++)
			{
				int index = i;
				OnClick(battle.battleSlots[i].gameObject, () => battle.ButtonClick_Swap(index));
			}
			OnClick(battle.oppContainer.gameObject, battle.ButtonClick_Tap);
			OnClick(battle.powerBar.gameObject, battle.ButtonClick_Skill);
			OnClick(battle.goPotion, battle.ButtonClick_Potion);
			Linked(battle.comboText).countText.AddComponent<Text>();
			Linked(battle.dungeonInfoPanel).node.AddComponent<Toggle>();
			ResultLoseDialog result = Linked(battle.resultDialog);
			result.itemTemplate.AddComponent<ItemGameObject>();
			OnClick(result.playAgainButton, result.ButtonClick_PlayAgain);
			OnClick(result.closeButton, result.ButtonClick_Back);
			OnClick(result.okButton, result.ButtonClick_Back);
			return battle;
		}

		static BattleSlot[] Slots(Transform parent, string prefix)
		{
			BattleSlot[] slots = new BattleSlot[3];
			for (int i = 0; i < slots.Length; i++) slots[i] = Child(parent, prefix + (i + 1), typeof(BattleSlot)).GetComponent<BattleSlot>();
			return slots;
		}

		/// <summary>The button the scene would have wired; a new listener replaces the old.</summary>
		static void OnClick(GameObject go, UnityEngine.Events.UnityAction action)
		{
			Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(action);
		}
	}
}
