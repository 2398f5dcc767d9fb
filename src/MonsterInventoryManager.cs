/*
 * Builds the monster inventory screen: a scroll list of every owned monster plus a row of party
 * slots. Awake loads the container prefab, takes the monster list from MonsterManager and
 * registers callbacks. Start then requests one container per monster, and FinishLoading fills
 * them, wires drag and tap handlers, and shows the current party. Dragging onto a slot goes
 * through AssignMember, which updates MonsterManager and the party views; tapping opens
 * MonsterInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MonsterInventoryManager : MonoBehaviour
{
	[SerializeField]
	private ScrollRectManager		scrollRectManager;
	[SerializeField]
	private	MonsterInfo				monsterInfo;
	[SerializeField]
	private	List<MonsterPartyView>	partyList;
	[SerializeField]
	private	Button					itemBtn;
	[SerializeField]
	private	Button					equipBtn;

	private	UISystemController		uiSystemController;
	private RectTransform			containerPrefab;
	/// <summary>
	/// Toggled by SetIsShowInfo, which each ActivateUI call receives as its callback, so it tracks
	/// the info state only while opens and closes stay paired.
	/// </summary>
	private	bool					isShowInfo;

	private	List<GameObject>		containerList			= new	List<GameObject>();
	private	List<Monster>			monsterList				= new 	List<Monster>();


	/// <summary>
	/// Runs before Start, so the prefab, list and callbacks exist before ShowCharacter requests the
	/// list.
	/// </summary>
	void Awake()
	{
		uiSystemController			=	GetComponent<UISystemController>();

		InitCharacter();
		InitCallback();
	}

	void Start()
	{
		ShowCharacter();
		InitAudio ();
	}

	void InitCharacter()
	{
		GameObject	prefab			=	null;
		prefab						=	(GameObject)Resources.Load("Inventory/MonsterContainer");
		containerPrefab				=	prefab.GetComponent<RectTransform>();
		monsterList					=	MonsterManager.Instance.GetMonsterList();
	}

	void InitCallback()
	{
		scrollRectManager.AddOnCompleteLoading(FinishLoading);
		monsterInfo.AddCloseButton(CloseMonsterInfo);
	}

	void ShowCharacter()
	{
		scrollRectManager.ShowListByPage(containerPrefab, monsterList.Count);
	}

	void FinishLoading()
	{
		if (scrollRectManager.GetItemList().Count != 0)
		{
			containerList			=	scrollRectManager.GetItemList();

			for (int i = 0; i < containerList.Count; i++)
			{
				MonsterContainer	temp	=	null;
				if (containerList[i].GetComponent<MonsterContainer>())
				{
					temp		=	containerList[i].GetComponent<MonsterContainer>();
				}
				else
				{
					Debug.LogError("Cannot find monster container!");
				}

				// Container i shows monsterList[i], which relies on the scroll list returning
				// containers in list order. tempMonster is a per-iteration copy, so each click
				// lambda opens its own monster.
				Monster			tempMonster		=	monsterList[i];
				temp.Init(monsterList[i]);
				// Dropping a dragged container onto a party slot reports the monster and the slot
				// to AssignMember.
				temp.AddOnEndDragCallback(AssignMember);
				temp.SetDragEnable(true);

				Button			button		=	temp.GetComponent<Button>();
				if (button != null)
				{
					button.onClick.AddListener(() => ShowInfo(tempMonster));
				}
			}

			// Assumes the active array has at least as many entries as there are party slots; an
			// empty slot is left as it is.
			Monster[]	myActiveMonster	=	MonsterManager.Instance.GetActiveMonsters();
			for (int i = 0; i < partyList.Count; i++)
			{
				if (myActiveMonster[i] != null)
				{
					partyList[i].Init(myActiveMonster[i]);
				}
			}
			CheckMonsterInParty();
		}
	}

	void	ShowInfo(Monster _monster)
	{
		SoundManager.Instance.PlaySideButtonSound();
		monsterInfo.InitInfo(_monster);
		uiSystemController.ActivateUI(true, SetIsShowInfo, new string[] { "InfoState" });
	}

	void	CloseMonsterInfo()
	{
		SoundManager.Instance.PlayCloseButtonSound();
		uiSystemController.ActivateUI(false, SetIsShowInfo, new string[] { "InfoState" });
	}

	void	SetIsShowInfo()
	{
		isShowInfo					=	!isShowInfo;
	}

	public bool		GetIsShowInfo()
	{
		return	isShowInfo;
	}

	/// <summary>
	/// For example, with party [A, B, null], dragging A to slot 1 finds A at index 0, moves B to
	/// slot 0 and puts A in slot 1, giving [B, A, null]. Dragging A to slot 2 instead returns with
	/// no change. A monster not yet in the party simply replaces the one in _slot.
	/// </summary>
	void AssignMember(Monster _monster, int _slot)
	{
		Monster[]		activeMonsters	= MonsterManager.Instance.GetActiveMonsters();
		Monster			oriMonster		= null;
		int				monsterIndex	= 0;

		// When the dragged monster is already in another slot, it swaps places with the target
		// slot's monster so it never appears twice; with no monster there to swap, it stays.
		for (int i = 0; i < activeMonsters.Length; i++)
		{
			if (activeMonsters[i] == _monster)
			{
				oriMonster							=	activeMonsters[_slot];
				if (oriMonster == null)
				{
					return;
				}
				monsterIndex						=	i;
				partyList[monsterIndex].Init(oriMonster);
				MonsterManager.Instance.SetActiveMonster(oriMonster, monsterIndex);
				break;
			}
		}
		partyList[_slot].Init(_monster);
		MonsterManager.Instance.SetActiveMonster(_monster, _slot);

		CheckMonsterInParty();
	}

	/// <summary>
	/// Resets every container to out of party, then marks it in party when any party view holds the
	/// same monster reference.
	/// </summary>
	void	CheckMonsterInParty()
	{
		foreach (GameObject go in containerList)
		{
			MonsterContainer	container		=	go.GetComponent<MonsterContainer>();
			container.LeaveParty();
			foreach (MonsterPartyView view in partyList)
			{
				if (container.GetMonster() == view.GetMonster())
				{
					container.JoinParty();
				}
			}
		}
	}

	/// <summary>
	/// Indexes the list that FinishLoading stored, so it only has entries after loading.
	/// </summary>
	public	GameObject		GetContainerByNumber(int _slot)
	{
		return	containerList[_slot];
	}

	void LoadSceneSounds() 
	{
		SoundManager.Instance.LoadAudioClipByName ("Main BGM");
		SoundManager.Instance.LoadAudioClipByName ("General Button");
		SoundManager.Instance.LoadAudioClipByName ("General Button");
		SoundManager.Instance.LoadAudioClipByName ("Character Swapping");
	}

	/// <summary>
	/// Stops store and battle music, loads this scene's clips, and starts the main music only when
	/// nothing is playing on the background channel, so music already running continues without
	/// restarting.
	/// </summary>
	void InitAudio() {
		if (SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.BackgroundMusicStore)) {
			SoundManager.Instance.StopAudio (SoundManager.SoundChannel.BackgroundMusicStore);
		}
		if (SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.BackgroundMusicBattle)) {
			SoundManager.Instance.StopAudio (SoundManager.SoundChannel.BackgroundMusicBattle);
		}
		LoadSceneSounds ();
		if (!SoundManager.Instance.IsAudioPlaying (SoundManager.SoundChannel.BackgroundMusic)) {
			SoundManager.Instance.PlayMainMusic ();
		}
	}
}
