/*
 * Builds the world map screen. Start marks each dungeon node locked or unlocked from
 * DungeonManager's unlock list, numbering stages across all maps, then opens the first map with no
 * unlocked node so it can be viewed. The maps are stacked pages one screen tall, and
 * currentMapIndex moves together with the container's anchored y, through ShowMap or the tweened
 * arrow moves. InvalidateArrowButton keeps the arrows in step, and ScrollMap calls the arrow
 * methods on swipes. Tapping an unlocked node spends its stamina cost, counts a use on each active
 * monster and loads the battle scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldMap : MonoBehaviour {
	public ScrollMap scrollMap;
	public DungeonMap[] mapList;
	public GameObject mapContainer;
	public GameObject screenBlocker;
	public Button btnArrowUp;
	public Button btnArrowDown;

	private float screenHeight;
	private int currentMapIndex;

	public void ButtonClick_Stamina0() {
		UserData.Instance.Stamina = 0;
	}

	private void Start() {
		GooglePlayServiceController.Instance.StartSession();

		// Stage numbers continue across maps; with three nodes per map, the second map's first
		// node is stage 4.
		int stageNumber = 1;
		List<DungeonUnlock> unlockList = DungeonManager.GetUnlockedDungeonList();
		foreach (DungeonMap map in mapList) {
			bool isLocked = true;
			foreach (DungeonNode node in map.dungeonList) {
				DungeonUnlock unlockData = unlockList.Find(x => x.dungeonId == node.dungeonId);
				if (unlockData != null) {
					node.SetUnlock(true, unlockData.rating, stageNumber);
					// Unsubscribing before subscribing keeps a single handler per node if Start
					// runs again.
					node.OnClick -= OnButtonBattleClick;
					node.OnClick += OnButtonBattleClick;
					isLocked = false;
				}
				else {
					node.SetUnlock(false, 0, stageNumber);
				}
				stageNumber++;
			}
			map.isLock = isLocked;
		}

		// Opens only the first map that has no unlocked node, so the map after the reached ones
		// can be viewed.
		foreach (DungeonMap map in mapList) {
			if (map.isLock == true) {
				map.isLock = false;
				break;
			}
		}

		// Each map cell is sized to the canvas height, so one map fills the screen and moving the
		// container by screenHeight steps exactly one map.
		screenHeight = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta.y;
		mapContainer.GetComponent<GridLayoutGroup>().cellSize = new Vector2(mapContainer.GetComponent<GridLayoutGroup>().cellSize.x, screenHeight);
		HideScreenBlocker();

		int index = 0;
		// A stored backToDungeonId returns to that dungeon's map and is then cleared, so later
		// loads start at the latest map.
		if (string.IsNullOrEmpty(GlobalData.backToDungeonId)) {
			index = GetLatestMapIndex();
		}
		else {
			index = GetMapIndex(GlobalData.backToDungeonId);
			GlobalData.backToDungeonId = string.Empty;
		}
		ShowMap(index);

		if (SoundManager.Instance.IsAudioPlaying(SoundManager.SoundChannel.BackgroundMusicStore))
			SoundManager.Instance.StopAudio(SoundManager.SoundChannel.BackgroundMusicStore);
		if (SoundManager.Instance.IsAudioPlaying(SoundManager.SoundChannel.BackgroundMusicBattle))
			SoundManager.Instance.StopAudio(SoundManager.SoundChannel.BackgroundMusicBattle);
		if (SoundManager.Instance.IsAudioPlaying(SoundManager.SoundChannel.BackgroundMusicBoss))
			SoundManager.Instance.StopAudio(SoundManager.SoundChannel.BackgroundMusicBoss);

		LoadSceneSounds();
		if (!SoundManager.Instance.IsAudioPlaying(SoundManager.SoundChannel.BackgroundMusic)) {
			SoundManager.Instance.PlayMainMusic();
		}
	}

	private void Update() {
		HandleBackButton();
	}

	public void OnButtonBattleClick(string dungeonId) {
		int staminaCost = DungeonManager.GetDungeonData(dungeonId).staminaCost;
		// Stamina equal to the cost is enough; entering a cost-5 dungeon with 5 stamina leaves 0.
		if (UserData.Instance.Stamina >= staminaCost) {
			UserData.Instance.Stamina -= staminaCost;

			DungeonManager.SetCurrentDungeon(dungeonId);
			AddMonUseCount();
			
			Application.LoadLevel("BattleScene");
		}
		else {
			MessageDialog.ShowMessage("Insufficient stamina to enter dungeon.", null);
		}
	}

	public void ButtonClick_ArrowUp() {
		Vector2 newPos = mapContainer.GetComponent<RectTransform>().anchoredPosition;
		// Shifts by one screen height in the direction ShowMap uses for higher indices, matching
		// the index increment below.
		newPos.y = newPos.y - screenHeight;

		screenBlocker.SetActive(true);
		LeanTween.move(mapContainer.GetComponent<RectTransform>(), newPos, 0.3f).setOnComplete(HideScreenBlocker);
		// The index changes immediately rather than when the tween ends, so the arrows update at
		// once.
		currentMapIndex++;
		InvalidateArrowButton();
	}

	public void ButtonClickArrowDown() {
		Vector2 newPos = mapContainer.GetComponent<RectTransform>().anchoredPosition;
		newPos.y = newPos.y + screenHeight;

		screenBlocker.SetActive(true);
		LeanTween.move(mapContainer.GetComponent<RectTransform>(), newPos, 0.3f).setOnComplete(HideScreenBlocker);
		currentMapIndex--;
		InvalidateArrowButton();
	}

	private void HideScreenBlocker() {
		screenBlocker.SetActive(false);
	}

	/// <summary>
	/// Takes the last entry of the unlock list as the latest dungeon and returns the index of the
	/// map containing it, or 0 if no map holds it.
	/// </summary>
	private int GetLatestMapIndex() {
		List<DungeonUnlock> unlockList = DungeonManager.GetUnlockedDungeonList();
		string dungeonId = unlockList[unlockList.Count - 1].dungeonId;
		int index = 0;
		bool isFound = false;
		for (int i = 0; i < mapList.Length; ++i) {
			DungeonMap map = mapList[i];
			foreach (DungeonNode node in map.dungeonList) {
				if (node.dungeonId == dungeonId) {
					index = i;
					isFound = true;
					break;
				}
			}
			if (isFound)
				break;
		}

		return index;
	}

	private int GetMapIndex(string dungeonId) {
		// -1 marks not found; an id that is on no map falls back to map 0.
		int index = -1;
		for (int i = 0; i < mapList.Length; ++i) {
			DungeonMap map = mapList[i];

			foreach (DungeonNode node in map.dungeonList) {
				if (node.dungeonId == dungeonId) {
					index = i;
					break;
				}
			}

			if (index != -1)
				break;
		}

		if (index == -1)
			index = 0;

		return index;
	}

	private void ShowMap(int index) {
		currentMapIndex = index;
		// Map i sits at y = i * -screenHeight, so with a screen 1366 high, index 2 puts the
		// container at y -2732.
		mapContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(mapContainer.GetComponent<RectTransform>().anchoredPosition.x, index * -screenHeight);
		InvalidateArrowButton();
	}

	private void InvalidateArrowButton() {
		btnArrowDown.gameObject.SetActive(currentMapIndex > 0);
		// The up arrow appears only when a next map exists and is unlocked, the same test
		// ScrollMap applies to swipes.
		btnArrowUp.gameObject.SetActive(currentMapIndex + 1 < mapList.Length && !mapList[currentMapIndex + 1].isLock);
	}

	private void AddMonUseCount() {
		Monster[] activeMonsters = MonsterManager.Instance.GetActiveMonsters();
		foreach (Monster mon in activeMonsters) {
			mon.UseCount++;
			MonsterManager.Instance.CommitMonster(mon);
		}
	}

	private void LoadSceneSounds() {
		SoundManager.Instance.LoadAudioClipByName("Main BGM");
	}

	public int GetCurrentMapIndex() {
		return currentMapIndex;
	}

	private void HandleBackButton() {
		// The back key is ignored until the tutorial is complete.
		if (TutorialManager.TutorialProgress != (int)TutorialState.Complete)
			return;

		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (MessageDialog.GetInstanceList().Count > 0) {
				// Presses Yes on the first open dialog until the instance list is empty, so each
				// press must remove that dialog from the list.
				while (MessageDialog.GetInstanceList().Count > 0) {
					MessageDialog.GetInstanceList()[0].YesButtonClick();
				}
			}
			else {
				BottomPanel.GetInstance().ButtonClick_Home();
			}
		}
	}
}
