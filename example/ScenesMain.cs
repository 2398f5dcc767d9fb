using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>The scene table's entries for the main screen and the inventories.</summary>
	public static partial class Scenes
	{
		static void MainMonScene()
		{
			Canvas();
			MainScripts(typeof(MainMonScene), typeof(TestConsoleButton));
			Bottom(false);
		}

		static void MainMonSceneTutorial()
		{
			Canvas();
			MainMonScene main = MainScripts(typeof(MainMonScene), typeof(TutorialMainScene));
			TutorialMainScene tutorial = main.GetComponent<TutorialMainScene>();
			tutorial.activeMonPanel = main.activeMonPanel;
			tutorial.goEvolveDialog = main.evolveDialog.gameObject;
			tutorial.goEvolveElementGroup = main.evolveDialog.elementContainer.gameObject;
			Bottom(true);
		}

		/// <summary>
		/// The main screen's links: the panel's three slots, the evolve dialog's templates, the
		/// avatar cell's button and the character evolve chart's content.
		/// </summary>
		static MainMonScene MainScripts(params Type[] types)
		{
			MainMonScene main = Linked(Scripts(types).GetComponent<MainMonScene>());
			Slots(Linked(main.activeMonPanel));
			EvolveTemplates(Linked(main.evolveDialog));
			Linked(main.selectAvatarDialog).avatarTemplate.gameObject.AddComponent<Button>();
			Child(main.characterEvolveDialog, "content", typeof(CharacterEvolveChartContent));
			return main;
		}

		/// <summary>Three slots side by side in the panel's content, each with its level, hunger and exp.</summary>
		static void Slots(ActiveMonPanel panel)
		{
			int n = MonsterManager.ACTIVE_MONSTER_COUNT;
			panel.slots = new Transform[n];
			panel.textLevels = new Text[n];
			panel.barHungers = new ProgressBar[n];
			panel.barExps = new ProgressBar[n];
			for (int i = 0; i < n; i++)
			{
				GameObject slot = Child(panel.content, "Slot" + (i + 1));
				((RectTransform)slot.transform).anchoredPosition = new Vector2(i * panel.slotWidth, 0);
				panel.slots[i] = slot.transform;
				panel.textLevels[i] = Child(slot.transform, "Level", typeof(Text)).GetComponent<Text>();
				panel.barHungers[i] = Child(slot.transform, "Hunger", typeof(ProgressBar)).GetComponent<ProgressBar>();
				panel.barExps[i] = Child(slot.transform, "Exp", typeof(ProgressBar)).GetComponent<ProgressBar>();
			}
		}

		/// <summary>The confirm button's call, the element toggle (in a group over the element container) and the material row.</summary>
		static void EvolveTemplates(EvolveDialog dialog)
		{
			dialog.btnConfirm.onClick.AddListener(dialog.ButtonConfirm_Click);
			GameObject toggle = dialog.elementToggle;
			toggle.AddComponent<ToggleExt>().group = dialog.elementContainer.gameObject.AddComponent<ToggleGroup>();
			toggle.AddComponent<Animator>();
			toggle.AddComponent<EvolveDialogSelectAnim>();
			GameObject selection = Child(toggle.transform, "Selection");
			Child(selection.transform, "Icon", typeof(Image));
			Child(selection.transform, "silhouette", typeof(Image));

			GameObject row = dialog.goMaterialReq;
			GameObject frame = Child(row.transform, "RarityFrame", typeof(Image));
			Child(Child(Child(frame.transform, "BlackFrame").transform, "MaterialFrame").transform, "Image", typeof(Image));
			Child(Child(row.transform, "Amount").transform, "Text", typeof(Text));
		}

		static void MonsterInventory()
		{
			Canvas();
			PartySlots(Scripts(typeof(MonsterInventoryManager), typeof(UISystemController), typeof(Animator)));
			Bottom(false);
		}

		static void MonsterInventoryTutorial()
		{
			Canvas();
			GameObject scripts = Scripts(typeof(MonsterInventoryManager), typeof(UISystemController), typeof(Animator), typeof(TutorialMonsterInventory));
			PartySlots(scripts);
			scripts.GetComponent<TutorialMonsterInventory>().tutorialItem = Array.Find(ItemDatabase.itemTypeList, x => x.category == ItemCategory.ARTIFACT);
			// The tutorial's hand points at one cell of the list (drag it to the first slot, then tap it): the cells
			// are named by place, Monster1, Monster2, ..., so a command can reach that one.
			ScrollRectManager list = scripts.transform.Find("scrollRectManager").GetComponent<ScrollRectManager>();
			list.AddOnCompleteLoading(() =>
			{
				List<GameObject> cells = list.GetItemList();
				for (int i = 0; i < cells.Count; i++) cells[i].name = "Monster" + (i + 1);
			});
			Bottom(true);
		}

		/// <summary>
		/// The three party views, named as MonsterContainer's drop looks for them, and the monster info
		/// panel's views, each holding its own parts, hidden until a monster is picked.
		/// </summary>
		static void PartySlots(GameObject scripts)
		{
			MonsterInventoryManager manager = Linked(scripts.GetComponent<MonsterInventoryManager>());
			Transform info = Linked(scripts.transform.Find("monsterInfo").GetComponent<MonsterInfo>()).transform;
			foreach (Transform view in info.GetComponentsInChildren<Transform>(true))
				if (view.parent == info && (view.name.StartsWith("info_") || view.name.StartsWith("equip_")))
					view.SetParent(info.Find(view.name.StartsWith("info_") ? "infoObj" : "equipObj"), false);
			foreach (string view in new[] { "dimBackground", "infoObj", "equipObj" })
				info.Find(view).gameObject.SetActive(false);
			FieldInfo field = typeof(MonsterInventoryManager).GetField("partyList", BindingFlags.Instance | BindingFlags.NonPublic);
			List<MonsterPartyView> partyList = (List<MonsterPartyView>)field.GetValue(manager);
			foreach (string name in new[] { "FirstMember", "SecondMember", "ThirdMember" })
				partyList.Add(Child(scripts.transform, name, typeof(MonsterPartyView)).GetComponent<MonsterPartyView>());
		}

		static void ItemInventory()
		{
			Canvas();
			Scripts(typeof(ItemInventoryManager));
			Bottom(false);
		}
	}
}
