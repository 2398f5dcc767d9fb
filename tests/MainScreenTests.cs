using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>The main screen (J4-J12), the monster inventory (J13-J16) and the item inventory (J17).</summary>
	public class MainScreenTests
	{
		public MainScreenTests()
		{
			Play.NewGame();
			TutorialManager.TutorialProgress = -1;
			foreach (MessageDialog left in MessageDialog.GetInstanceList()) left.NoButtonClick();
		}

		/// <summary>A level 1 monster with no hunger, put in the party at slot.</summary>
		static Monster NewActive(int slot)
		{
			Monster mon = MonsterManager.Instance.AddMonster(GameConfig.instance.initialMonsterDataList[0]);
			MonsterManager.Instance.SetActiveMonster(mon, slot);
			return mon;
		}

		static string Text(string name) { return Play.Go(name).GetComponent<Text>().text; }

		[Fact]
		public void HeaderShowsThePlayerAndThePanelTheThreeMonstersAndASwipeSelects()
		{
			UserData.Instance.PlayerName = "Ann";
			UserData.Instance.Exp = 25;
			Monster mon = NewActive(1);
			Play.Load("MainMonScene");
			Assert.Equal("Ann", Text("textPlayerName"));
			Assert.Equal("1", Text("textLevel"));
			Assert.Equal(0.5f, Play.Go("barExp").GetComponent<ProgressBar>().Value);
			Assert.NotNull(Play.Go("imgAvatar").GetComponent<Image>().sprite);
			ActiveMonPanel panel = Play.Find<ActiveMonPanel>();
			foreach (Transform slot in panel.slots) Assert.NotNull(slot.GetComponentInChildren<MonAnim>());
			Assert.Equal("1", panel.textLevels[1].text);

			Play.Do("drag activeMonPanel -30 0", "drag activeMonPanel 200 0");
			Assert.Equal(0, panel.currentIndex);
			Play.Do("drag activeMonPanel -200 0", "wait 0.5");
			Assert.Equal(1, panel.currentIndex);
			Assert.Equal(-panel.slotWidth, panel.content.anchoredPosition.x);
			Play.NoExceptions();
		}

		[Fact]
		public void FeedSpendsFoodForHungerAndExpElseInsufficientFoodFloats()
		{
			Monster mon = NewActive(0);
			Play.Load("MainMonScene");
			Play.Do("ActiveMonPanel.ButtonClick_Mon");
			Assert.Equal(19, UserData.Instance.Food);
			Assert.Equal(20f, mon.Hunger, 1);
			Assert.Equal(2, mon.Level);
			Assert.Equal(1, Play.Find<ActiveMonPanel>().slots[0].GetComponentInChildren<Animator>().GetInteger("state"));
			Assert.Equal(1, Play.Go("FeedEffectContainer").transform.childCount);

			UserData.Instance.Food = 0;
			Play.Do("ActiveMonPanel.ButtonClick_Mon");
			Text floating = Play.Go("textTemplate(Clone)").GetComponent<Text>();
			Assert.Equal("Insufficient food", floating.text);
			Assert.Equal(Color.red, floating.color);
			Assert.Equal(2, mon.Level);
			Play.Do("wait 1.6");
			Assert.Null(Play.Go("textTemplate(Clone)"));
			Play.NoExceptions();
		}

		[Fact]
		public void ActiveMonstersDrainHungerAndGainExpWhileAway()
		{
			Monster mon = NewActive(0);
			Play.Load("MainMonScene");
			Play.Do("ActiveMonPanel.ButtonClick_Mon");
			float exp = mon.Exp, hunger = mon.Hunger;
			Thread.Sleep(1000);
			Play.Frames(1);
			Assert.InRange(mon.Exp - exp, 0.45f, 0.7f);
			Assert.True(mon.Hunger < hunger);
			Assert.Equal(mon.Exp / mon.MaxExp, Play.Find<ActiveMonPanel>().barExps[0].Value, 2);
		}

		[Fact]
		public void TimeAwayGivesExpOnlyForTheSecondsHungerPaysFor()
		{
			MonsterType type = Resources.Load<MonsterType>("Data/MonsterData/mt010000");
			Monster mon = new Monster("mi", type, null, 2, 0, 1, DateTime.UtcNow.AddHours(-1), "mi", 0, null, DateTime.UtcNow);
			mon.ForceUpdateStats();
			Assert.Equal(0f, mon.Hunger);
			Assert.Equal(18f, mon.Exp, 2);
		}

		[Fact]
		public void EvolveNeedsItsMaterialsThenTakesThemAndEvolvesTheMonster()
		{
			ItemType stone = ItemDatabase.GetItemType("es0101");
			Item owned = ItemManager.GetItem(stone);
			if (owned != null) ItemManager.DeductItem(stone, owned.amount);
			Monster mon = NewActive(0);
			mon.IncreaseExp(100000);
			Play.Load("MainMonScene");
			EvolveDialog dialog = Play.Find<MainMonScene>().evolveDialog;
			Play.Do("ActiveMonPanel.ButtonClick_Mon");
			Text amount = dialog.trnMaterialContainer.GetChild(0).Find("Amount/Text").GetComponent<Text>();
			Assert.Equal("0/1", amount.text);
			Assert.Equal(Color.red, amount.color);
			Play.Do("click btnConfirm");
			Assert.Equal("mt010000", mon.TypeId);

			Play.Do("EvolveDialog.ButtonClick_Close");
			Assert.False(dialog.gameObject.activeSelf);
			ItemManager.AddItem(stone, 1);
			Play.Do("ActiveMonPanel.ButtonClick_Mon", "click btnConfirm");
			Assert.Equal("mt010101", mon.TypeId);
			Assert.Equal(6, mon.Level);
			Assert.Null(ItemManager.GetItem(stone));
			Assert.Equal("mt010101", PlayerPrefsManager.GetMonsterList().Find(x => x.MonsterId == mon.MonsterId).TypeId);
			Assert.NotNull(Play.Go("evolveSuccess"));
			Play.NoExceptions();
		}

		[Fact]
		public void ALastTierMonsterIsNeitherFedNorEvolvedAndItsDialogShowsMax()
		{
			Monster mon = MonsterManager.Instance.AddMonster("mt010401");
			MonsterManager.Instance.SetActiveMonster(mon, 0);
			mon.IncreaseExp(1000000);
			Play.Load("MainMonScene");
			Play.Do("ActiveMonPanel.ButtonClick_Mon");
			EvolveDialog dialog = Play.Find<MainMonScene>().evolveDialog;
			Assert.False(dialog.gameObject.activeSelf);
			Assert.Equal(20, UserData.Instance.Food);
			dialog.gameObject.SetActive(true);
			dialog.Init(mon, null);
			Assert.True(dialog.evolveMax.activeSelf);
			Assert.False(dialog.evolveUI.activeSelf);
		}

		[Fact]
		public void ProfileShowsThePlayerAndTheAvatarPickerChangesTheAvatar()
		{
			UserData.Instance.PlayerName = "Ann";
			UserData.Instance.PlayerGender = Gender.Female;
			Play.Load("MainMonScene");
			Play.Do("MainMonScene.ButtonClick_PlayerProfile");
			Assert.Equal("Ann", Text("txtPlayerName"));
			Assert.Equal("0D 0H 0M", Text("txtTimePlayed"));
			Assert.Equal(MonsterManager.Instance.GetFavouriteMonster().MonsterName, Text("txtMonName"));
			Assert.Equal(MonsterManager.Instance.GetMonsterList().Count.ToString(), Text("txtMonOwned"));
			Assert.NotNull(Play.Go("goFemale"));
			Assert.Null(Play.Go("goMale"));

			Play.Do("PlayerProfile.ButtonClick_Avatar");
			Assert.Null(Play.Go("playerProfile"));
			Play.Do("click av03");
			Assert.Equal("av03", UserData.Instance.AvatarId);
			Play.Do("SelectAvatarDialog.ButtonClick_Close");
			Assert.Null(Play.Go("selectAvatarDialog"));
			Assert.NotNull(Play.Go("playerProfile"));
			Play.NoExceptions();
		}

		[Fact]
		public void SettingsSaveTheSwitchesOpenTheChartsAndClose()
		{
			Play.Load("MainMonScene");
			Play.Do("MainMonScene.ButtonClick_Setting");
			Assert.True(Play.Go("toggleSound").GetComponent<Toggle>().isOn);
			Play.Do("click toggleSound", "click toggleMusic");
			Assert.False(PlayerPrefsManager.GetSoundOn());
			Assert.False(PlayerPrefsManager.GetMusicOn());
			Assert.False(SoundManager.Instance.GetIsSoundEffectsOn());
			Assert.False(SoundManager.Instance.GetIsBackgroundMusicOn());

			Play.Do("SettingDialog.ButtonClick_ElementChart");
			Assert.NotNull(Play.Go("elementChartDialog"));
			Play.Do("ElementChartDialog.ButtonClick_Close", "SettingDialog.ButtonClick_CharacterEvolveChart");
			Assert.NotNull(Play.Go("characterEvolveDialog"));
			Play.Do("GenericDialog.ButtonClick_Close", "SettingDialog.ButtonClick_Close");
			Assert.Null(Play.Go("settingDialog"));

			SoundManager.Instance.MuteAllSound(false);
			Play.Load("Title");
			Assert.False(SoundManager.Instance.GetIsSoundEffectsOn());
			Play.NoExceptions();
		}

		[Fact]
		public void StoreAsksTheProductsAndAnUnpaidPurchaseFailsWhileAPaidOneDelivers()
		{
			int diamonds = UserData.Instance.Diamond;
			Play.Load("MainMonScene");
			Play.Do("MainMonScene.ButtonClick_Store");
			Assert.NotNull(Play.Go("storeDialog"));
			Assert.Null(Play.Go("loadingPage"));
			Play.Do("IAPStoreDialog.ButtonClick_Buy diamond_10", "wait 0.1");
			Assert.StartsWith("Purchase Unsuccessful.", Assert.Single(MessageDialog.GetInstanceList()).messageText.text);
			Assert.Equal(diamonds, UserData.Instance.Diamond);

			Play.Do("MessageDialog.YesButtonClick");
			Prime31.GoogleIAB.TestPaid = true;
			try { Play.Do("IAPStoreDialog.ButtonClick_Buy diamond_55", "wait 0.1"); }
			finally { Prime31.GoogleIAB.TestPaid = false; }
			Assert.Equal(diamonds + 55, UserData.Instance.Diamond);
			Assert.Empty(MessageDialog.GetInstanceList());
			Play.NoExceptions();
		}

		[Fact]
		public void BackClosesTheTopDialogThenAsksToQuit()
		{
			Play.Load("MainMonScene");
			Play.Do("MainMonScene.ButtonClick_PlayerProfile", "PlayerProfile.ButtonClick_Avatar", "back");
			Assert.Null(Play.Go("selectAvatarDialog"));
			Play.Do("back");
			Assert.Null(Play.Go("playerProfile"));
			Play.Do("back");
			Assert.Equal("Are you sure you want to quit game?", Assert.Single(MessageDialog.GetInstanceList()).messageText.text);
			Play.Do("back");
			Assert.Empty(MessageDialog.GetInstanceList());
			Assert.False(EngineHost.QuitCalled);
			Play.Do("back", "MessageDialog.YesButtonClick");
			Assert.True(EngineHost.QuitCalled);
		}

		[Fact]
		public void ConsoleRefusesAWrongCodeAndItsFoodExpGrantScalesFeeding()
		{
			Monster mon = NewActive(0);
			Play.Load("MainMonScene");
			Play.Do("TestConsoleButton.ButtonClick_ShowConsole", "type inpPass wrong", "TestConsole.ButtonClick_Authenticate");
			Assert.NotNull(Play.Go("goAuthentication"));
			Assert.Null(Play.Go("goMain"));
			Play.Do("TestConsole.ButtonClick_FoodExpX100", "TestConsole.ButtonClick_Close", "ActiveMonPanel.ButtonClick_Mon");
			Assert.Null(Play.Find<TestConsole>());
			Assert.Equal(3, mon.Level);
			Assert.Equal(690f, mon.Exp, 0);
		}

		[Fact]
		public void ConsoleGrantsReachTheSaveAndUnlockTheLastDungeon()
		{
			string save = Fresh.NewSave();
			List<string> commands = new List<string> { "TitleScene.ButtonClick_SkipTutorial", "TitleScene.ButtonClick_Start", "wait 1", "TestConsoleButton.ButtonClick_ShowConsole" };
			foreach (string grant in new[] { "Gold1000", "Gold100000", "Diamond1", "Diamond100", "Food10", "Food1000", "Level50", "Level1", "Stamina1000", "AllMon", "AllMat", "AllArtifact", "UnlockAllDungeon", "Close" })
				commands.Add("TestConsole.ButtonClick_" + grant);
			commands.AddRange(new[] { "BottomPanel.ButtonClick_WorldMap", "wait 0.1", "click dg_05/button" });
			string output = Fresh.Session(save, commands.ToArray());

			Assert.Contains("[scene] BattleScene", output);
			JsonElement prefs = JsonDocument.Parse(File.ReadAllText(save)).RootElement;
			Assert.Equal(102000, prefs.GetProperty("Gold").GetInt32());
			Assert.Equal(111, prefs.GetProperty("Diamond").GetInt32());
			Assert.Equal(1030, prefs.GetProperty("Food").GetInt32());
			Assert.Equal(51, prefs.GetProperty("Level").GetInt32());
			Assert.Equal(997, prefs.GetProperty("Stamina").GetInt32());
			Assert.Equal(32, prefs.GetProperty("MonsterList").GetString().Split(',').Length);
			Assert.Equal(8, prefs.GetProperty("MaterialList").GetString().Split(';').Length);
			Assert.Equal(5, prefs.GetProperty("ArtifactList").GetString().Split(';').Length);
		}

		[Fact]
		public void InventoryListsEveryMonsterWithItsLevelAndMasksThePartyShownInTheSlots()
		{
			Monster second = NewActive(1);
			Play.Load("MonsterInventory");
			MonsterInventoryManager inventory = Play.Find<MonsterInventoryManager>();
			List<Monster> all = MonsterManager.Instance.GetMonsterList();
			for (int i = 0; i < all.Count; i++)
			{
				Transform container = inventory.GetContainerByNumber(i).transform;
				Assert.Same(all[i], container.GetComponent<MonsterContainer>().GetMonsterType());
				Assert.Equal(all[i].Level.ToString(), container.Find("myLevel").GetComponent<Text>().text);
				Assert.Equal(all[i].IsActive, container.Find("masking").gameObject.activeSelf);
			}
			Assert.Same(second, Play.Go("SecondMember").GetComponent<MonsterPartyView>().GetMonsterType());
			Play.Do("back");
			Assert.Equal("MainMonScene", Application.loadedLevelName);
			Play.NoExceptions();
		}

		[Fact]
		public void InfoShowsStatsWithBonusesSkillAndArtifactThenCloses()
		{
			Monster first = MonsterManager.Instance.GetMonsterList()[0];
			first.ArtifactEquipped = (Artifact)ItemDatabase.GetItemType("ar001");
			Play.Load("MonsterInventory");
			Play.Do("click MonsterContainer(Clone)");
			Assert.Equal(first.MonsterName, Text("info_myName"));
			Assert.Equal("HP: " + first.Hp, Text("info_myHp"));
			Assert.Equal("+ 20", Text("info_myHpBonus"));
			Assert.Equal(first.MonsterSkill.skillName, Text("info_mySkillName"));
			Assert.Equal("Wooden Charm", Text("info_myItemName"));
			Play.Do("click info_closeBtn");
			Assert.Null(Play.Go("infoObj"));
			first.ArtifactEquipped = null;
			Play.NoExceptions();
		}

		[Fact]
		public void EquipTakesTheArtifactFromTheBagAndUnequipReturnsIt()
		{
			ItemManager.AddItem(ItemDatabase.GetItemType("ar001"), 1);
			List<Item> bag = ItemManager.myItemTable[ItemCategory.ARTIFACT];
			ItemType artifact = bag[0].itemType;
			int had = bag[0].amount;
			Monster first = MonsterManager.Instance.GetMonsterList()[0];
			first.ArtifactEquipped = null;
			Play.Load("MonsterInventory");
			Play.Do("click MonsterContainer(Clone)", "click info_itemEquipBtn");
			Assert.Equal(bag.Count + 1, UnityEngine.Object.FindObjectsOfType<ItemContainer>().Length);
			Play.Do("MonsterInfo.SelectItem_Tutorial", "click equip_equipBtn");
			Assert.Same(artifact, first.ArtifactEquipped);
			Item left = ItemManager.GetItem(artifact);
			Assert.Equal(had - 1, left == null ? 0 : left.amount);
			Assert.Equal("+ " + first.BonusHp, Text("info_myHpBonus"));

			Play.Do("click info_itemEquipBtn", "click ItemContainer(Clone)", "click equip_equipBtn");
			Assert.Null(first.ArtifactEquipped);
			Assert.Equal(had, ItemManager.GetItem(artifact).amount);
			Play.NoExceptions();
		}

		[Fact]
		public void DragPutsAMonsterInAPartySlotOrSwapsItWithinTheParty()
		{
			Monster a = NewActive(0), b = NewActive(1), c = NewActive(2);
			Monster first = MonsterManager.Instance.GetMonsterList()[0];
			Play.Load("MonsterInventory");
			Play.Do("drag MonsterContainer(Clone) 0 300 ThirdMember");
			Monster[] party = MonsterManager.Instance.GetActiveMonsters();
			Assert.Same(first, party[2]);
			Assert.False(c.IsActive);
			Assert.True(Play.Find<MonsterInventoryManager>().GetContainerByNumber(0).transform.Find("masking").gameObject.activeSelf);

			Play.Do("drag MonsterContainer(Clone) 0 300 FirstMember");
			Assert.Same(first, party[0]);
			Assert.Same(a, party[2]);
			Assert.Same(a, Play.Go("ThirdMember").GetComponent<MonsterPartyView>().GetMonsterType());
			Play.NoExceptions();
		}

		[Fact]
		public void ItemInventoryListsMaterialsAndArtifactsAndAClickTogglesSelection()
		{
			ItemManager.AddItem(ItemDatabase.GetItemType("es0102"), 2);
			Item material = ItemManager.myItemTable[ItemCategory.MATERIAL][0];
			Play.Load("ItemInventory");
			Transform content = Play.Go("scrollRectManager/content").transform;
			Assert.Equal(ItemManager.myItemTable[ItemCategory.MATERIAL].Count + ItemManager.myItemTable[ItemCategory.ARTIFACT].Count, content.childCount);
			ArtifactContainer cell = content.GetChild(0).GetComponent<ArtifactContainer>();
			Assert.Same(material.itemType, cell.GetItemType());
			Assert.Equal(material.amount.ToString(), cell.transform.Find("myQuantity").GetComponent<Text>().text);

			Play.Do("click ArtifactContainer(Clone)");
			Assert.True(cell.GetIsSelected());
			Assert.True(cell.transform.Find("selected").gameObject.activeSelf);
			Play.Do("click ArtifactContainer(Clone)", "back");
			Assert.False(cell.GetIsSelected());
			Assert.Equal("MainMonScene", Application.loadedLevelName);
			Play.NoExceptions();
		}
	}
}
