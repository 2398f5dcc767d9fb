/*
 * Awake loads the owned materials, then the artifacts, into one list and registers FinishLoading
 * with the ScrollRectManager. Start then asks it for one cell per item, and FinishLoading fills
 * each cell from the item at the same index. The screen also switches to the main music and, once
 * the tutorial is complete, sends Escape to the home screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Item list screen: shows the owned materials and artifacts with their amounts; a click toggles a
/// cell's selection.
/// </summary>
public class ItemInventoryManager : MonoBehaviour
{
	[SerializeField]
	private ScrollRectManager		scrollRectManager;

	private RectTransform			containerPrefab;

	private	List<GameObject>		containerList			= new	List<GameObject>();
	private	List<Item>				itemList				= new	List<Item>();


	void Awake()
	{
		InitItem();
		// Registering in Awake, before Start shows the list, puts the listener in place by the
		// time ShowListByPage calls it.
		scrollRectManager.AddOnCompleteLoading(FinishLoading);
	}

	void Start()
	{
		ShowItem();
		InitAudio ();
	}

	void Update()
	{
		HandleBackButton ();
	}

	void InitItem()
	{
		GameObject	prefab			=	(GameObject)Resources.Load("Inventory/ArtifactContainer");
		containerPrefab				=	prefab.GetComponent<RectTransform>();
		// Cell i shows itemList[i], so materials always come before artifacts.
		itemList.AddRange(ItemManager.myItemTable[ItemCategory.MATERIAL]);
		itemList.AddRange(ItemManager.myItemTable[ItemCategory.ARTIFACT]);
	}

	void ShowItem()
	{
		scrollRectManager.ShowListByPage(containerPrefab, itemList.Count);
	}

	void FinishLoading()
	{
		containerList				=	scrollRectManager.GetItemList();

		for (int i = 0; i < containerList.Count; i++)
		{
			// ShowListByPage made exactly itemList.Count cells, so both lists share their indices.
			ArtifactContainer	temp	=	containerList[i].GetComponent<ArtifactContainer>();
			temp.Init(itemList[i].itemType, itemList[i].amount);

			// temp is declared inside the loop, so each listener toggles its own cell.
			temp.GetComponent<Button>().onClick.AddListener(() => temp.SelectedByClick());
		}
	}

	void InitAudio() {
		if (SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.BackgroundMusicStore)) {
			SoundManager.Instance.StopAudio (SoundManager.SoundChannel.BackgroundMusicStore);
		}
		if (SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.BackgroundMusicBattle)) {
			SoundManager.Instance.StopAudio (SoundManager.SoundChannel.BackgroundMusicBattle);
		}
		SoundManager.Instance.LoadAudioClipByName ("Main BGM");
		SoundManager.Instance.LoadAudioClipByName ("General Button");
		// The main music starts only when it is not already playing, so it does not restart.
		if (!SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.BackgroundMusic)) {
			SoundManager.Instance.PlayMainMusic ();
		}
	}

	private void HandleBackButton ()
	{
		if (TutorialManager.TutorialProgress != (int)TutorialState.Complete) {
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BottomPanel.GetInstance().ButtonClick_Home();
		}
	}
}
