using UnityEngine;
using System;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;

/// <summary>
/// Every key of the save. Each call reads or writes PlayerPrefs at once and keeps nothing, so a
/// PlayerPrefs.DeleteAll is seen by the next call.
/// </summary>
public static class PlayerPrefsManager {

	// Monsters: the id list, one record per monster, the active ids and the id counter.
	private const string MONSTER_LIST = "MonsterList";
	private const string MONSTER = "Monster_";
	private const string ACTIVE_MONSTERS = "ActiveMonsters";
	private const string MONSTER_NUMBER = "MonsterNumber";
	private const string MONSTER_TIER = "MonsterTier_";

	// Items and dungeons.
	private const string MATERIAL_LIST = "MaterialList";
	private const string ARTIFACT_LIST = "ArtifactList";
	private const string UNLOCKED_DUNGEON_LIST = "UnlockedDungeonList";

	// Progress, times and settings.
	private const string TUTORIAL_PROGRESS = "TutorialProgress";
	private const string GACHAPON_FREE_GOLD_TIME = "GachaponFreeGoldTime";
	private const string GACHAPON_FREE_DIAMOND_TIME = "GachaponFreeDiamondTime";
	private const string FIRST_PLAY_TIME = "FirstPlayTime";
	private const string SOUND_ON = "SoundOn";
	private const string MUSIC_ON = "MusicOn";
	private const string VERSION = "Version";

	// Player.
	private const string GOLD = "Gold";
	private const string DIAMOND = "Diamond";
	private const string FOOD = "Food";
	private const string STAMINA = "Stamina";
	private const string STAMINA_REGEN_TIME = "StaminaRegenTime";
	private const string EXP = "Exp";
	private const string LEVEL = "Level";
	private const string PLAYER_NAME = "PlayerName";
	private const string PLAYER_GENDER = "PlayerGender";
	private const string AVATAR_ID = "AvatarId";
	private const string TAP_COUNT = "TapCount";

	private const char LIST_SEPARATOR = ',';
	private const char ENTRY_SEPARATOR = ';';

	//---------------------------------
	// Monsters

	/// <summary>
	/// Builds the saved monsters in list order, each with its saved update time so the time away
	/// can still be applied; ids without a record are skipped. Empty on a new save.
	/// </summary>
	public static List<Monster> GetMonsterList() {
		List<Monster> monsterList = new List<Monster>();
		foreach (string monsterId in GetIdList(MONSTER_LIST)) {
			string data = PlayerPrefs.GetString(MONSTER + monsterId, string.Empty);
			if (!string.IsNullOrEmpty(data)) {
				monsterList.Add(MonsterFactory.CreateMonster(MonsterSerializer.Deserialize(data)));
			}
		}
		return monsterList;
	}

	/// <summary>
	/// Saves which monsters are owned and their order; each monster's record is saved by SetMonster.
	/// </summary>
	public static void SetMonsterList(List<Monster> monsterList) {
		SetIdList(MONSTER_LIST, monsterList.Select(x => x.MonsterId).ToArray());
	}

	public static void SetMonster(Monster monster) {
		PlayerPrefs.SetString(MONSTER + monster.MonsterId, MonsterSerializer.Serialize(monster));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Deletes the monster's record; the id list is saved apart through SetMonsterList.
	/// </summary>
	public static void RemoveMonster(string monsterId) {
		PlayerPrefs.DeleteKey(MONSTER + monsterId);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// One id per active slot, always MonsterManager.ACTIVE_MONSTER_COUNT of them; an empty slot
	/// gives an empty string.
	/// </summary>
	public static string[] GetActiveMonsterIds() {
		string[] ids = GetIdList(ACTIVE_MONSTERS);
		string[] result = new string[MonsterManager.ACTIVE_MONSTER_COUNT];
		for (int i = 0; i < result.Length; i++) {
			result[i] = i < ids.Length ? ids[i] : string.Empty;
		}
		return result;
	}

	public static void SetActiveMonsters(Monster[] activeMonsters) {
		SetIdList(ACTIVE_MONSTERS, activeMonsters.Select(x => x == null ? string.Empty : x.MonsterId).ToArray());
	}

	/// <summary>
	/// Hands out the next monster number and counts it as used: 1 on a new save, then 2, 3...
	/// </summary>
	public static int GetNextMonNum() {
		int monNum = PlayerPrefs.GetInt(MONSTER_NUMBER, 0) + 1;
		PlayerPrefs.SetInt(MONSTER_NUMBER, monNum);
		PlayerPrefs.Save();
		return monNum;
	}

	/// <summary>
	/// The value kept for the monster at its current tier, e.g. the seconds it took to reach it; 0
	/// when none was kept.
	/// </summary>
	public static int GetMonsterTierValue(Monster monster) {
		return PlayerPrefs.GetInt(GetMonsterTierKey(monster), 0);
	}

	public static void SetMonsterTierValue(Monster monster, int value) {
		PlayerPrefs.SetInt(GetMonsterTierKey(monster), value);
		PlayerPrefs.Save();
	}

	private static string GetMonsterTierKey(Monster monster) {
		return MONSTER_TIER + monster.MonsterId + "_" + monster.Tier;
	}

	//---------------------------------
	// Items

	public static List<Item> GetMaterialList() {
		return ItemListSerializer.Deserialize(PlayerPrefs.GetString(MATERIAL_LIST, string.Empty));
	}

	public static void SetMaterialList(List<Item> itemList) {
		PlayerPrefs.SetString(MATERIAL_LIST, ItemListSerializer.Serialize(itemList));
		PlayerPrefs.Save();
	}

	public static List<Item> GetArtifactList() {
		return ItemListSerializer.Deserialize(PlayerPrefs.GetString(ARTIFACT_LIST, string.Empty));
	}

	public static void SetArtifactList(List<Item> itemList) {
		PlayerPrefs.SetString(ARTIFACT_LIST, ItemListSerializer.Serialize(itemList));
		PlayerPrefs.Save();
	}

	//---------------------------------
	// Dungeons

	/// <summary>
	/// The unlocked dungeons in the order they were unlocked, each with its best rating; empty on a
	/// new save.
	/// </summary>
	public static List<DungeonUnlock> GetUnlockedDungeonList() {
		List<DungeonUnlock> unlockedList = new List<DungeonUnlock>();
		string data = PlayerPrefs.GetString(UNLOCKED_DUNGEON_LIST, string.Empty);
		if (!string.IsNullOrEmpty(data)) {
			foreach (string entry in data.Split(ENTRY_SEPARATOR)) {
				// Each entry is "dungeonId,rating".
				string[] tmp = entry.Split(LIST_SEPARATOR);
				unlockedList.Add(new DungeonUnlock(tmp[0], int.Parse(tmp[1], CultureInfo.InvariantCulture)));
			}
		}
		return unlockedList;
	}

	public static void SetUnlockedDungeonList(List<DungeonUnlock> unlockedList) {
		string data = string.Join(ENTRY_SEPARATOR.ToString(), unlockedList.Select(x => x.dungeonId + LIST_SEPARATOR + x.rating.ToString(CultureInfo.InvariantCulture)).ToArray());
		PlayerPrefs.SetString(UNLOCKED_DUNGEON_LIST, data);
		PlayerPrefs.Save();
	}

	//---------------------------------
	// Progress, times and settings

	/// <summary>
	/// The tutorial step; 0 on a new install, -1 once the tutorial is complete.
	/// </summary>
	public static int GetTutorialProgress() {
		return PlayerPrefs.GetInt(TUTORIAL_PROGRESS, 0);
	}

	public static void SetTutorialProgress(int value) {
		PlayerPrefs.SetInt(TUTORIAL_PROGRESS, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The UTC time of the last free gold draw; DateTime.MinValue when there was none, so a free
	/// draw is ready.
	/// </summary>
	public static DateTime GetGachaponFreeGoldTime() {
		return GetTime(GACHAPON_FREE_GOLD_TIME);
	}

	public static void SetGachaponFreeGoldTime(DateTime time) {
		SetTime(GACHAPON_FREE_GOLD_TIME, time);
	}

	/// <summary>
	/// The UTC time of the last free diamond draw; DateTime.MinValue when there was none.
	/// </summary>
	public static DateTime GetGachaponFreeDiamondTime() {
		return GetTime(GACHAPON_FREE_DIAMOND_TIME);
	}

	public static void SetGachaponFreeDiamondTime(DateTime time) {
		SetTime(GACHAPON_FREE_DIAMOND_TIME, time);
	}

	/// <summary>
	/// The UTC time the main screen was first shown; DateTime.MinValue when never set.
	/// </summary>
	public static DateTime GetFirstPlayTime() {
		return GetTime(FIRST_PLAY_TIME);
	}

	public static void SetFirstPlayTime(DateTime time) {
		SetTime(FIRST_PLAY_TIME, time);
	}

	/// <summary>
	/// Sound effects are on unless switched off.
	/// </summary>
	public static bool GetSoundOn() {
		return PlayerPrefs.GetInt(SOUND_ON, 1) == 1;
	}

	public static void SetSoundOn(bool value) {
		PlayerPrefs.SetInt(SOUND_ON, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Music is on unless switched off.
	/// </summary>
	public static bool GetMusicOn() {
		return PlayerPrefs.GetInt(MUSIC_ON, 1) == 1;
	}

	public static void SetMusicOn(bool value) {
		PlayerPrefs.SetInt(MUSIC_ON, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The version that last ran on this save; 0.0.0 when none was stored, which is older than any
	/// release.
	/// </summary>
	public static GameVersion GetVersion() {
		string[] parts = PlayerPrefs.GetString(VERSION, string.Empty).Split('.');
		int major, minor, patch;
		if (parts.Length == 3
			&& int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out major)
			&& int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out minor)
			&& int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out patch)) {
			return new GameVersion(major, minor, patch);
		}
		return new GameVersion(0, 0, 0);
	}

	public static void SetVersion(GameVersion version) {
		PlayerPrefs.SetString(VERSION, version.ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Wipes the whole save, the settings and the tutorial progress included.
	/// </summary>
	public static void ClearAllData() {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	//---------------------------------
	// Player; UserData gives the starting values.

	public static int GetGold(int defaultValue) {
		return PlayerPrefs.GetInt(GOLD, defaultValue);
	}

	public static void SetGold(int value) {
		SetInt(GOLD, value);
	}

	public static int GetDiamond(int defaultValue) {
		return PlayerPrefs.GetInt(DIAMOND, defaultValue);
	}

	public static void SetDiamond(int value) {
		SetInt(DIAMOND, value);
	}

	public static int GetFood(int defaultValue) {
		return PlayerPrefs.GetInt(FOOD, defaultValue);
	}

	public static void SetFood(int value) {
		SetInt(FOOD, value);
	}

	public static int GetStamina(int defaultValue) {
		return PlayerPrefs.GetInt(STAMINA, defaultValue);
	}

	public static void SetStamina(int value) {
		SetInt(STAMINA, value);
	}

	/// <summary>
	/// The UTC time stamina last regenerated, or began to; DateTime.MinValue when never set.
	/// </summary>
	public static DateTime GetStaminaRegenTime() {
		return GetTime(STAMINA_REGEN_TIME);
	}

	public static void SetStaminaRegenTime(DateTime time) {
		SetTime(STAMINA_REGEN_TIME, time);
	}

	public static int GetExp(int defaultValue) {
		return PlayerPrefs.GetInt(EXP, defaultValue);
	}

	public static void SetExp(int value) {
		SetInt(EXP, value);
	}

	public static int GetLevel(int defaultValue) {
		return PlayerPrefs.GetInt(LEVEL, defaultValue);
	}

	public static void SetLevel(int value) {
		SetInt(LEVEL, value);
	}

	public static string GetPlayerName(string defaultValue) {
		return PlayerPrefs.GetString(PLAYER_NAME, defaultValue);
	}

	public static void SetPlayerName(string value) {
		PlayerPrefs.SetString(PLAYER_NAME, value);
		PlayerPrefs.Save();
	}

	public static Gender GetPlayerGender(Gender defaultValue) {
		return (Gender)PlayerPrefs.GetInt(PLAYER_GENDER, (int)defaultValue);
	}

	public static void SetPlayerGender(Gender value) {
		SetInt(PLAYER_GENDER, (int)value);
	}

	public static string GetAvatarId(string defaultValue) {
		return PlayerPrefs.GetString(AVATAR_ID, defaultValue);
	}

	public static void SetAvatarId(string value) {
		PlayerPrefs.SetString(AVATAR_ID, value);
		PlayerPrefs.Save();
	}

	public static int GetTapCount(int defaultValue) {
		return PlayerPrefs.GetInt(TAP_COUNT, defaultValue);
	}

	public static void SetTapCount(int value) {
		SetInt(TAP_COUNT, value);
	}

	//---------------------------------

	private static void SetInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Times are kept as the ToBinary value in a decimal string, since PlayerPrefs has no long;
	/// FromBinary keeps them in UTC.
	/// </summary>
	private static DateTime GetTime(string key) {
		long binary;
		if (long.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out binary)) {
			return DateTime.FromBinary(binary);
		}
		return DateTime.MinValue;
	}

	private static void SetTime(string key, DateTime time) {
		PlayerPrefs.SetString(key, time.ToBinary().ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	private static string[] GetIdList(string key) {
		string data = PlayerPrefs.GetString(key, string.Empty);
		if (string.IsNullOrEmpty(data)) {
			return new string[0];
		}
		return data.Split(LIST_SEPARATOR);
	}

	private static void SetIdList(string key, string[] ids) {
		PlayerPrefs.SetString(key, string.Join(LIST_SEPARATOR.ToString(), ids));
		PlayerPrefs.Save();
	}
}
