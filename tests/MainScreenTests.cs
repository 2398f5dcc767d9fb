/*
 * Drives MainMonScene, MonsterInventory and ItemInventory through Play. Each test loads a scene
 * and sends typed commands such as clicks, drags, waits and back. It then checks UI objects found
 * by name and the state held in UserData, MonsterManager, ItemManager and the save. The
 * constructor starts a new game, marks the tutorial done and dismisses any leftover message
 * dialog, so every test begins on a plain main screen. Get, Text and On look objects up through
 * GameObject.Find, which sees only active objects, so On also serves as a visibility check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The main screen, the monster inventory and the item inventory.</summary>
	public class MainScreenTests
	{
		public MainScreenTests()
		{
			Play.NewGame();
			// The saves written in these tests also use -1 for TutorialProgress, the value of a
			// finished tutorial.
			TutorialManager.TutorialProgress = -1;
			// Closes with No any message dialog still open from setup, so later asserts that count
			// dialogs start from zero.
			foreach (MessageDialog left in MessageDialog.GetInstanceList()) left.NoButtonClick();
		}

		/// <summary>A new level 1 monster with no hunger, put in the party at slot.</summary>
		static Monster NewActive(int slot)
		{
			// Takes the first entry of the config's initial monster list.
			Monster mon = MonsterManager.Instance.AddMonster(GameConfig.instance.initialMonsterDataList[0]);
			MonsterManager.Instance.SetActiveMonster(mon, slot);
			return mon;
		}

		/// <summary>
		/// Play.Go returns null when no active object has the name, so a missing object fails the
		/// test right at this lookup.
		/// </summary>
		static T Get<T>(string name) where T : Component { return Play.Go(name).GetComponent<T>(); }

		static string Text(string name) { return Get<Text>(name).text; }

		static bool On(string name) { return Play.Go(name) != null; }

		[Fact]
		public void HeaderShowsThePlayerPanelTheMonstersAndASwipeSelects()
		{
			UserData.Instance.PlayerName = "Ann";
			UserData.Instance.Exp = 25;
			Play.Load("MainMonScene");
			Assert.Equal("Ann", Text("textPlayerName"));
			Assert.Equal("1", Text("textLevel"));
			// The test expects 25 exp to fill half the bar at level 1, which means a first-level
			// cap of 50.
			Assert.Equal(0.5f, Get<ProgressBar>("barExp").Value);
			Assert.NotNull(Get<Image>("imgAvatar").sprite);
			ActiveMonPanel panel = Play.Find<ActiveMonPanel>();
			foreach (Transform slot in panel.slots) Assert.NotNull(slot.GetComponentInChildren<MonAnim>());

			// A short 30-pixel drag, and a drag right from the first slot, both leave index 0;
			// only the 200-pixel drag left moves the selection to 1.
			Play.Do("drag activeMonPanel -30 0", "drag activeMonPanel 200 0");
			Assert.Equal(0, panel.currentIndex);
			Play.Do("drag activeMonPanel -200 0");
			Assert.Equal(1, panel.currentIndex);
			Play.NoExceptions();
		}

		[Fact]
		public void FeedSpendsFoodElseInsufficientFoodFloats()
		{
			Monster mon = NewActive(0);
			Play.Load("MainMonScene");
			// One tap on the active monster spends one food, 20 down to 19. It sets hunger to 20
			// and lifts the monster to level 2. Animator state 1 and a spawned food icon show the
			// feed.
			Play.Do("ActiveMonPanel.ButtonClick_Mon");
			Assert.Equal(19, UserData.Instance.Food);
			Assert.Equal(20f, mon.Hunger, 1);
			Assert.Equal(2, mon.Level);
			Assert.Equal(1, Get<Animator>("Slot1/Monster(Clone)/Root").GetInteger("state"));
			Assert.True(On("FeedEffectContainer/foodIconTemplate(Clone)"));

			// With no food, the tap floats a red "Insufficient food" text, which is gone after 1.6
			// seconds.
			UserData.Instance.Food = 0;
			Play.Do("ActiveMonPanel.ButtonClick_Mon");
			Assert.Equal("Insufficient food", Text("textTemplate(Clone)"));
			Assert.Equal(Color.red, Get<Text>("textTemplate(Clone)").color);
			Play.Do("wait 1.6");
			Assert.False(On("textTemplate(Clone)"));
			Play.NoExceptions();
		}

		[Fact]
		public void TimeAwayGivesExpOnlyForTheSecondsHungerPaysFor()
		{
			MonsterType type = Resources.Load<MonsterType>("Data/MonsterData/mt010000");
			// The monster is built with a timestamp one hour back. Updating its stats spends its
			// hunger to 0 and yields 18 exp rather than a full hour's worth, because exp only
			// accrues while hunger lasts.
			Monster mon = new Monster("mi", type, null, 2, 0, 1, DateTime.UtcNow.AddHours(-1), "mi", 0, null, DateTime.UtcNow);
			mon.ForceUpdateStats();
			Assert.Equal(0f, mon.Hunger);
			Assert.Equal(18f, mon.Exp, 2);
		}

		[Fact]
		public void EvolveNeedsItsMaterialsAndTakesThem()
		{
			ItemType stone = ItemDatabase.GetItemType("es0101");
			Item owned = ItemManager.GetItem(stone);
			// Removes any stones the new game granted, so the dialog always starts at 0/1.
			if (owned != null) ItemManager.DeductItem(stone, owned.amount);
			Monster mon = NewActive(0);
			// The large exp gain takes the monster to its evolve point, so the tap opens
			// EvolveDialog instead of feeding.
			mon.IncreaseExp(100000);
			Play.Load("MainMonScene");
			Play.Do("ActiveMonPanel.ButtonClick_Mon");
			Text amount = Play.Find<EvolveDialog>().trnMaterialContainer.Find("goMaterialReq(Clone)/Amount/Text").GetComponent<Text>();
			Assert.Equal("0/1", amount.text);
			Assert.Equal(Color.red, amount.color);
			// Confirming without the material must leave the type unchanged.
			Play.Do("click btnConfirm");
			Assert.Equal("mt010000", mon.TypeId);

			Play.Do("EvolveDialog.ButtonClick_Close");
			// With one stone, the confirm evolves the monster to mt010101 and sets level 6. It
			// uses up the stone, so GetItem returns null rather than an empty stack. It also
			// writes the new type to the save.
			ItemManager.AddItem(stone, 1);
			Play.Do("ActiveMonPanel.ButtonClick_Mon", "click btnConfirm");
			Assert.Equal("mt010101", mon.TypeId);
			Assert.Equal(6, mon.Level);
			Assert.Null(ItemManager.GetItem(stone));
			Assert.Contains(PlayerPrefsManager.GetMonsterList(), x => x.MonsterId == mon.MonsterId && x.TypeId == "mt010101");
			Play.NoExceptions();
		}

		[Fact]
		public void ALastTierMonsterAtItsCapIsNeitherEvolvedNorFed()
		{
			// A mt010401 monster at its exp cap: the tap neither opens the evolve dialog nor
			// spends food, which stays at its starting 20.
			Monster mon = MonsterManager.Instance.AddMonster("mt010401");
			MonsterManager.Instance.SetActiveMonster(mon, 0);
			mon.IncreaseExp(1000000);
			Play.Load("MainMonScene");
			Play.Do("ActiveMonPanel.ButtonClick_Mon");
			Assert.False(On("evolveDialog"));
			Assert.Equal(20, UserData.Instance.Food);
		}

		[Fact]
		public void ProfileShowsThePlayerAndPicksAnAvatar()
		{
			UserData.Instance.PlayerName = "Ann";
			UserData.Instance.PlayerGender = Gender.Female;
			Play.Load("MainMonScene");
			Play.Do("MainMonScene.ButtonClick_PlayerProfile");
			Assert.Equal("Ann", Text("txtPlayerName"));
			// A new save shows zero play time in the "D H M" format.
			Assert.Equal("0D 0H 0M", Text("txtTimePlayed"));
			Assert.Equal(MonsterManager.Instance.GetMonsterList().Count.ToString(), Text("txtMonOwned"));
			// The female marker is active and the male one is not, which is how the chosen gender
			// reaches the screen.
			Assert.True(On("goFemale") && !On("goMale"));

			Play.Do("PlayerProfile.ButtonClick_Avatar");
			// The avatar picker hides the profile while it is open; closing the picker shows the
			// profile again.
			Assert.False(On("playerProfile"));
			Play.Do("click av03");
			Assert.Equal("av03", UserData.Instance.AvatarId);
			Play.Do("SelectAvatarDialog.ButtonClick_Close");
			Assert.True(On("playerProfile") && !On("selectAvatarDialog"));
			Play.NoExceptions();
		}

		[Fact]
		public void SettingsSaveTheSwitchesAndOpenTheCharts()
		{
			Play.Load("MainMonScene");
			Play.Do("MainMonScene.ButtonClick_Setting");
			// One click on each toggle turns both off, and the change shows in the stored setting
			// and in SoundManager's live state alike.
			Play.Do("click toggleSound", "click toggleMusic");
			Assert.False(PlayerPrefsManager.GetSoundOn() || PlayerPrefsManager.GetMusicOn());
			Assert.False(SoundManager.Instance.GetIsSoundEffectsOn() || SoundManager.Instance.GetIsBackgroundMusicOn());

			Play.Do("SettingDialog.ButtonClick_ElementChart");
			Assert.True(On("elementChartDialog"));
			Play.Do("ElementChartDialog.ButtonClick_Close", "SettingDialog.ButtonClick_CharacterEvolveChart");
			Assert.True(On("characterEvolveDialog"));
			Play.Do("GenericDialog.ButtonClick_Close", "SettingDialog.ButtonClick_Close");
			Assert.False(On("settingDialog"));
			Play.NoExceptions();
		}

		[Fact]
		public void StoreFailsUnpaidAndDeliversPaid()
		{
			int diamonds = UserData.Instance.Diamond;
			Play.Load("MainMonScene");
			Play.Do("MainMonScene.ButtonClick_Store");
			Assert.True(On("storeDialog") && !On("loadingPage"));
			Play.Do("IAPStoreDialog.ButtonClick_Buy diamond_10", "wait 0.1");
			Assert.StartsWith("Purchase Unsuccessful.", Assert.Single(MessageDialog.GetInstanceList()).messageText.text);
			Assert.Equal(diamonds, UserData.Instance.Diamond);

			Play.Do("MessageDialog.YesButtonClick");
			Prime31.GoogleIAB.TestPaid = true;
			// The finally resets the static flag, so a failed assert here can't leave later tests
			// with paid purchases.
			try { Play.Do("IAPStoreDialog.ButtonClick_Buy diamond_55", "wait 0.1"); }
			finally { Prime31.GoogleIAB.TestPaid = false; }
			Assert.Equal(diamonds + 55, UserData.Instance.Diamond);
			Play.NoExceptions();
		}

		[Fact]
		public void BackClosesTheTopDialogThenAsksToQuit()
		{
			Play.Load("MainMonScene");
			// Back must still work with both chart references null.
			Play.Find<MainMonScene>().elementChartDialog = null; // the charts are optional
			Play.Find<MainMonScene>().characterEvolveDialog = null;
			// Back closes dialogs from the top down: first the avatar picker, then the profile.
			Play.Do("MainMonScene.ButtonClick_PlayerProfile", "PlayerProfile.ButtonClick_Avatar", "back");
			Assert.False(On("selectAvatarDialog"));
			Play.Do("back");
			Assert.False(On("playerProfile"));
			// On the bare main screen back raises the quit question. A second back dismisses it
			// without quitting, and only Yes calls Quit.
			Play.Do("back");
			Assert.Equal("Are you sure you want to quit game?", Assert.Single(MessageDialog.GetInstanceList()).messageText.text);
			Play.Do("back");
			Assert.Empty(MessageDialog.GetInstanceList());
			Assert.False(EngineHost.QuitCalled);
			Play.Do("back", "MessageDialog.YesButtonClick");
			Assert.True(EngineHost.QuitCalled);
		}

		[Fact]
		public void ConsoleRefusesItsGrantsAfterAWrongCode()
		{
			Play.Load("MainMonScene");
			int diamond = UserData.Instance.Diamond;
			// A wrong passcode keeps the authentication panel up and the main panel hidden.
			Play.Do("TestConsoleButton.ButtonClick_ShowConsole", "type inpPass wrong", "click btnOk");
			Assert.True(On("goAuthentication") && !On("goMain"));
			// The grant is called both by method and by button, and neither may change diamonds.
			Play.Do("TestConsole.ButtonClick_Diamond100", "click btnDiamond100");
			Assert.Equal(diamond, UserData.Instance.Diamond);
		}

		/// <summary>Behind the passcode: the grants called as its buttons would.</summary>
		[Fact]
		public void ConsoleGrantsReachTheSaveAndScaleFoodExp()
		{
			// Calls every grant by reflection instead of through its button, then compares totals
			// with the values read before.
			Monster mon = NewActive(0);
			Play.Load("MainMonScene");
			Play.Do("TestConsoleButton.ButtonClick_ShowConsole");
			TestConsole console = Play.Find<TestConsole>();
			int gold = UserData.Instance.Gold, diamond = UserData.Instance.Diamond, food = UserData.Instance.Food;
			int monsters = MonsterManager.Instance.GetMonsterList().Count;
			int materials = ItemManager.myItemTable[ItemCategory.MATERIAL].Sum(i => i.amount);
			int artifacts = ItemManager.myItemTable[ItemCategory.ARTIFACT].Sum(i => i.amount);
			foreach (string grant in new[] { "Gold1000", "Gold100000", "Diamond1", "Diamond100", "Food10", "Food1000", "Level50",
				"Level1", "Stamina1000", "AllMon", "AllMat", "AllArtifact", "UnlockAllDungeon", "FoodExpX100" })
				typeof(TestConsole).GetMethod("ButtonClick_" + grant).Invoke(console, null);

			// Gold must rise by 1000 + 100000, diamonds by 1 + 100 and food by 10 + 1000. The
			// player ends at level 51 and stamina at 1000.
			Assert.Equal(new[] { gold + 101000, diamond + 101, food + 1010, 51, 1000 },
				new[] { UserData.Instance.Gold, UserData.Instance.Diamond, UserData.Instance.Food, UserData.Instance.Level, UserData.Instance.Stamina });
			// AllMon adds one monster per type, 29 as in DataTests, counted from the comma list in
			// the saved MonsterList.
			Assert.Equal(monsters + 29, PlayerPrefs.GetString("MonsterList").Split(',').Length);
			// AllMat and AllArtifact each add one of every material or artifact type in the
			// database.
			Assert.Equal(materials + ItemDatabase.itemTypeList.Count(t => t.category == ItemCategory.MATERIAL), ItemManager.myItemTable[ItemCategory.MATERIAL].Sum(i => i.amount));
			Assert.Equal(artifacts + ItemDatabase.itemTypeList.Count(t => t.category == ItemCategory.ARTIFACT), ItemManager.myItemTable[ItemCategory.ARTIFACT].Sum(i => i.amount));

			// Closing the console destroys it. With FoodExpX100, one feed takes the monster to
			// level 3, where an unscaled feed reached 2.
			Play.Do("click btnClose", "ActiveMonPanel.ButtonClick_Mon");
			Assert.Null(Play.Find<TestConsole>());
			Assert.Equal(3, mon.Level);
			// After UnlockAllDungeon, clicking dg_05 on the world map must open BattleScene.
			Play.Do("BottomPanel.ButtonClick_WorldMap", "wait 0.1", "click dg_05/button");
			Assert.Equal("BattleScene", Application.loadedLevelName);
		}

		[Fact]
		public void InventoryListsMonstersAndMasksTheParty()
		{
			Monster second = NewActive(1);
			Play.Load("MonsterInventory");
			List<Monster> all = MonsterManager.Instance.GetMonsterList();
			// Container i shows monster i of the manager's list and its level, and the masking
			// overlay is on only for party members.
			for (int i = 0; i < all.Count; i++)
			{
				Transform container = Play.Find<MonsterInventoryManager>().GetContainerByNumber(i).transform;
				Assert.Same(all[i], container.GetComponent<MonsterContainer>().GetMonster());
				Assert.Equal(all[i].Level.ToString(), container.Find("myLevel").GetComponent<Text>().text);
				Assert.Equal(all[i].IsActive, container.Find("masking").gameObject.activeSelf);
			}
			Assert.Same(second, Get<MonsterPartyView>("SecondMember").GetMonster());
			Play.Do("back");
			Assert.Equal("MainMonScene", Application.loadedLevelName);
			Play.NoExceptions();
		}

		[Fact]
		public void InfoShowsStatsBonusesSkillAndArtifact()
		{
			Monster first = MonsterManager.Instance.GetMonsterList()[0];
			first.ArtifactEquipped = (Artifact)ItemDatabase.GetItemType("ar001");
			Play.Load("MonsterInventory");
			Play.Do("click MonsterContainer(Clone)#1");
			Assert.Equal(first.MonsterName, Text("info_myName"));
			Assert.Equal("HP: " + first.Hp, Text("info_myHp"));
			// Equipping ar001 shows +20 HP as a separate bonus line.
			Assert.Equal("+ 20", Text("info_myHpBonus"));
			Assert.Equal(first.MonsterSkill.skillName, Text("info_mySkillName"));
			Assert.Equal("Wooden Charm", Text("info_myItemName"));
			Play.Do("click info_closeBtn");
			// Close hides the whole info panel, including its fields and the equip button.
			Assert.False(On("infoObj") || On("info_myName") || On("info_itemEquipBtn"));
			Play.Do("click MonsterContainer(Clone)#2");
			Assert.Equal("None", Text("info_myItemName"));
			first.ArtifactEquipped = null;
			Play.NoExceptions();
		}

		[Fact]
		public void EquipTakesFromTheBagAndUnequipReturns()
		{
			ItemManager.AddItem(ItemDatabase.GetItemType("ar001"), 1);
			List<Item> bag = ItemManager.myItemTable[ItemCategory.ARTIFACT];
			ItemType artifact = bag[0].itemType;
			int had = bag[0].amount;
			Monster first = MonsterManager.Instance.GetMonsterList()[0];
			first.ArtifactEquipped = null;
			Play.Load("MonsterInventory");
			Play.Do("click MonsterContainer(Clone)", "click info_itemEquipBtn");
			// The equip list has one more cell than the bag has artifact stacks.
			Assert.Equal(bag.Count + 1, UnityEngine.Object.FindObjectsOfType<ItemContainer>().Length);
			Play.Do("MonsterInfo.SelectItem_Tutorial", "click equip_equipBtn");
			Assert.Same(artifact, first.ArtifactEquipped);
			Item left = ItemManager.GetItem(artifact);
			// Equipping takes one from the stack; if that was the last one, GetItem returns null
			// and the count is taken as 0.
			Assert.Equal(had - 1, left == null ? 0 : left.amount);
			Assert.Equal("+ " + first.BonusHp, Text("info_myHpBonus"));

			// Reopening and choosing the cell again unequips the artifact and returns it, so the
			// original count comes back.
			Play.Do("click MonsterContainer(Clone)", "click info_itemEquipBtn", "click ItemContainer(Clone)", "click equip_equipBtn");
			Assert.Null(first.ArtifactEquipped);
			Assert.Equal(had, ItemManager.GetItem(artifact).amount);
			Play.NoExceptions();
		}

		[Fact]
		public void DragJoinsThePartyOrSwapsWithinIt()
		{
			Monster a = NewActive(0);
			NewActive(1);
			Monster c = NewActive(2);
			Monster first = MonsterManager.Instance.GetMonsterList()[0];
			Play.Load("MonsterInventory");
			// Dragging the first inventory monster onto ThirdMember replaces c in that slot, so c
			// leaves the party and the container gains its mask.
			Play.Do("drag MonsterContainer(Clone) 0 300 ThirdMember");
			Monster[] party = MonsterManager.Instance.GetActiveMonsters();
			Assert.Same(first, party[2]);
			Assert.False(c.IsActive);
			Assert.True(Play.Find<MonsterInventoryManager>().GetContainerByNumber(0).transform.Find("masking").gameObject.activeSelf);

			// Dragging a party member onto another party slot swaps them: first moves to slot 0,
			// and a, who held slot 0, moves to the third slot.
			Play.Do("drag MonsterContainer(Clone) 0 300 FirstMember");
			Assert.Same(first, party[0]);
			Assert.Same(a, Get<MonsterPartyView>("ThirdMember").GetMonster());
			Play.NoExceptions();
		}

		[Fact]
		public void AnEmptyPartySlotAndAnUnknownItemInTheSaveAreLeftOut()
		{
			string save = Fresh.NewSave(), mons = "", time = DateTime.UtcNow.ToString("O");
			// Builds a raw save with three monster records m1 to m3. Its ActiveMonsters value has
			// an empty first slot, and its material list holds an id, "gone", that the item
			// database doesn't know.
			for (int i = 1; i <= 3; i++) mons += ",\"Monster_m" + i + "\":\"" + time + ";mt010000;m" + i + ";1;0;0;Egglet;0;;" + time + "\"";
			System.IO.File.WriteAllText(save, "{\"TutorialProgress\":-1,\"Version\":\"0.8.0\",\"MonsterList\":\"m1,m2,m3\",\"ActiveMonsters\":\",m2,m3\""
				+ mons + ",\"MaterialList\":\"gone,1;es0101,2\"}");
			// Runs in a fresh load context, so the static managers read this file from scratch.
			// The session feeds, opens the monster inventory, drags, and ends on the item
			// inventory with a show dump.
			string output = Fresh.Session(save, "TitleScene.ButtonClick_Start", "wait 1", "ActiveMonPanel.ButtonClick_Mon", "BottomPanel.ButtonClick_Character",
				"wait 1", "drag MonsterContainer(Clone)#2 0 300 FirstMember", "BottomPanel.ButtonClick_Item", "wait 1", "show");
			Assert.Contains("[scene] ItemInventory", output);
			// Only es0101 shows, with amount 2; the unknown material is dropped without any
			// exception.
			Assert.Contains("myQuantity: 2", output);
			Assert.DoesNotContain("Exception", output);
			// The empty first party slot must still read as written in the save after the session.
			Assert.Contains("\"ActiveMonsters\":\",m2,m3\"", System.IO.File.ReadAllText(save));
		}

		[Fact]
		public void ItemInventoryListsItemsAndAClickSelects()
		{
			ItemManager.AddItem(ItemDatabase.GetItemType("es0102"), 2);
			Dictionary<ItemCategory, List<Item>> bag = ItemManager.myItemTable;
			Play.Load("ItemInventory");
			Transform content = Play.Go("scrollRectManager/content").transform;
			// Lists materials before artifacts, one cell per stack, so child 0 holds the first
			// material stack.
			Assert.Equal(bag[ItemCategory.MATERIAL].Count + bag[ItemCategory.ARTIFACT].Count, content.childCount);
			ArtifactContainer cell = content.GetChild(0).GetComponent<ArtifactContainer>();
			Assert.Same(bag[ItemCategory.MATERIAL][0].itemType, cell.GetItemType());
			Assert.Equal(bag[ItemCategory.MATERIAL][0].amount.ToString(), cell.transform.Find("myQuantity").GetComponent<Text>().text);

			Play.Do("click ArtifactContainer(Clone)");
			Assert.True(cell.transform.Find("selected").gameObject.activeSelf);
			// A second click on the same cell clears its selection.
			Play.Do("click ArtifactContainer(Clone)");
			Assert.False(cell.transform.Find("selected").gameObject.activeSelf);
			Play.Do("back");
			Assert.Equal("MainMonScene", Application.loadedLevelName);
			Play.NoExceptions();
		}
	}
}
