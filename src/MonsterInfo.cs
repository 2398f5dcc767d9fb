/*
 * Drives a monster detail popup with two panels sharing one dimmed background. The info panel
 * shows the monster's model, name, element, stats, skill and equipped artifact. The equip panel
 * lists owned artifacts in a scroll list. InitInfo must run first, because it sets the monster
 * that every other method reads. The equip button leads to InitEquip, which asks the
 * ScrollRectManager for containers that FinishLoading then fills; SelectItem previews an entry,
 * and OnEquipBtn swaps the artifact through ItemManager and MonsterManager before returning to the
 * info panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class MonsterInfo : MonoBehaviour
{
	[SerializeField]
	private	ScrollRectManager	scrollRectManager;
	[SerializeField]
	private	GameObject			dimBackground;
	[SerializeField]
	private	GameObject			infoObj;
	[SerializeField]
	private	GameObject			equipObj;
	[SerializeField]
	private	RectTransform		info_myMonster;
	[SerializeField]
	private	Image				info_myElement;
	[SerializeField]
	private	Text				info_myName;
	[SerializeField]
	private	Text				info_myIntro;
	[SerializeField]
	private	Text				info_myLevel;
	[SerializeField]
	private	Text				info_myAtk;
	[SerializeField]
	private	Text				info_myAtkBonus;
	[SerializeField]
	private	Text				info_myDef;
	[SerializeField]
	private	Text				info_myDefBonus;
	[SerializeField]
	private	Text				info_myHp;
	[SerializeField]
	private	Text				info_myHpBonus;
	[SerializeField]
	private	Text				info_mySkillName;
	[SerializeField]
	private	Text				info_mySkillIntro;
	[SerializeField]
	private	Image				info_mySkillImg;
	[SerializeField]
	private	Text				info_myItemName;
	[SerializeField]
	private	Text				info_myItemIntro;
	[SerializeField]
	private	Image				info_myItemImg;
	[SerializeField]
	private	Button				info_itemEquipBtn;
	[SerializeField]
	private	Button				info_closeBtn;
	[SerializeField]
	private	Image				equip_myItemImg;
	[SerializeField]
	private	Text				equip_myItemName;
	[SerializeField]
	private	Text				equip_myItemIntro;
	[SerializeField]
	private	Button				equip_equipBtn;
	[SerializeField]
	private	Button				equip_closeBtn;

	/// <summary>
	/// Holds the callbacks added through AddCloseButton; OnInfoCloseBtn runs them before it
	/// destroys the model.
	/// </summary>
	private	Action				OnClose;

	/// <summary>
	/// Loaded from Resources on the first InitEquip and reused by later calls.
	/// </summary>
	private	RectTransform		itemContainerPrefab;

	/// <summary>
	/// The model instance InitInfo creates; OnInfoCloseBtn destroys it so that reopening the popup
	/// does not stack models.
	/// </summary>
	private GameObject			myMonster;
	private	Monster				monster;
	/// <summary>
	/// Containers returned by the scroll list: index 0 is the "none" entry, and each index i &gt; 0
	/// shows artifactList[i-1].
	/// </summary>
	private	List<GameObject>	itemList				= new List<GameObject>();
	/// <summary>
	/// Taken from ItemManager.myItemTable only by an InitEquip that finds it empty; later calls
	/// keep what it already holds.
	/// </summary>
	private	List<Item>			artifactList			= new List<Item>();
	/// <summary>
	/// The entry currently highlighted in the equip panel, or null; confirming or closing the panel
	/// clears it.
	/// </summary>
	private	ItemContainer		selectedItem;


	/// <summary>
	/// Polled every frame so that Escape acts as a back button.
	/// </summary>
	void Update()
	{
		HandleBackButton ();
	}

	public void	InitInfo(Monster _monster)
	{
		monster						=	_monster;
		dimBackground.SetActive(true);
		infoObj.SetActive(true);
		equipObj.SetActive(false);

		// MonsterPath names a prefab under Resources. Passing false to SetParent keeps the
		// instance's local layout, so it sits inside info_myMonster.
		RectTransform	monsterPrefab		=	Resources.Load<RectTransform>(monster.MonsterPath);
		RectTransform	monsterModel		=	Instantiate(monsterPrefab);
        monsterModel.SetParent(info_myMonster, false);
		// Resizes the model to its sprite's native pixel size instead of whatever size the prefab
		// had.
		if (monsterModel.GetComponent<Image>())
		{
			monsterModel.GetComponent<Image>().SetNativeSize();
		}
		myMonster			=	monsterModel.gameObject;
		UpdateMonsterInfo();
		UpdateMonsterStat();
		UpdateSkill();
		UpdateEquipment();
		// Clearing before adding leaves exactly one handler per button, however often InitInfo
		// runs.
		info_itemEquipBtn.onClick.RemoveAllListeners();
		info_itemEquipBtn.onClick.AddListener(OnItemEquipBtn);
		info_closeBtn.onClick.RemoveAllListeners();
		info_closeBtn.onClick.AddListener(OnInfoCloseBtn);
	}

	void	OnItemEquipBtn()
	{
		SoundManager.Instance.PlaySideButtonSound();
		InitEquip();
	}

	public void	OnInfoCloseBtn()
	{
		SoundManager.Instance.PlayCloseButtonSound();
		OnClose();
		Destroy(myMonster);
		myMonster					=	null;
		dimBackground.SetActive(false);
		infoObj.SetActive(false);
		equipObj.SetActive(false);
	}

	void	UpdateMonsterInfo()
	{
		info_myName.text			=	monster.MonsterName;
		info_myIntro.text			=	monster.Description;
		info_myElement.sprite		=	ElementHelper.GetElementIconSprite(monster.ElementType);
	}

	void	UpdateMonsterStat()
	{
		info_myLevel.text				=	monster.Level.ToString();
		// The int casts drop any fraction from attack and defense, so 12.7 shows as "ATK: 12"; HP
		// and its bonus are printed as they are.
		info_myAtk.text					=	"ATK: " + (int)monster.Attack;
		info_myAtkBonus.text			=	"+ " + (int)monster.BonusAttack;
		info_myDef.text					=	"DEF: " + (int)monster.Defense;
		info_myDefBonus.text			=	"+ " + (int)monster.BonusDefense;
		info_myHp.text					=	"HP: " + monster.Hp;
		info_myHpBonus.text				=	"+ " + monster.BonusHp;
	}

	void	UpdateSkill()
	{
			info_mySkillName.text		=	monster.MonsterSkill.skillName;
			info_mySkillIntro.text		=	monster.MonsterSkill.description;
		Sprite	skillSprite				=	Resources.Load<Sprite>(monster.MonsterSkill.iconPath);
		info_mySkillImg.sprite			=	skillSprite;
		// A missing icon makes the image fully transparent instead of showing a blank sprite;
		// an icon found makes it visible again.
		if (!skillSprite)
		{
			info_mySkillImg.color		=	new Color(info_mySkillImg.color.r, info_mySkillImg.color.g, info_mySkillImg.color.b, 0);
		}
		else
		{
			info_mySkillImg.color		=	new Color(info_mySkillImg.color.r, info_mySkillImg.color.g, info_mySkillImg.color.b, 1);
		}
	}

	void	UpdateEquipment()
	{
		// With no artifact equipped, the texts read "None" and the image goes fully transparent;
		// an equipped artifact restores full alpha.
		if (monster.ArtifactEquipped != null)
		{
			info_myItemName.text		=	monster.ArtifactEquipped.name;
			info_myItemIntro.text		=	monster.ArtifactEquipped.description;
			info_myItemImg.sprite		=	Resources.Load<Sprite>(monster.ArtifactEquipped.path);
			info_myItemImg.color		=	new Color(info_myItemImg.color.r, info_myItemImg.color.g, info_myItemImg.color.b, 1);
		}
		else
		{
			info_myItemName.text		=	"None";
			info_myItemIntro.text		=	"None";
			info_myItemImg.sprite		=	null;
			info_myItemImg.color		=	new Color(info_myItemImg.color.r, info_myItemImg.color.g, info_myItemImg.color.b, 0);
		}
	}

	public	void	InitEquip()
	{
		if (itemContainerPrefab == null)
		{
			GameObject	containerPrefab	=	null;
			containerPrefab				=	(GameObject)Resources.Load("Inventory/ItemContainer");
			itemContainerPrefab			=	containerPrefab.GetComponent<RectTransform>();
		}
		// Only an empty list is refilled here, so the artifact list is read from the item table
		// once.
		if (artifactList.Count == 0)
		{
			artifactList				=	ItemManager.myItemTable[ItemCategory.ARTIFACT];
		}

		// Registered before ShowListByPage so that FinishLoading can fill the containers once the
		// list has loaded.
		scrollRectManager.AddOnCompleteLoading(FinishLoading);
		infoObj.SetActive(false);
		equipObj.SetActive(true);

		// Refreshes the info panel's equipment fields and blanks the preview, because nothing is
		// selected yet in a freshly opened equip panel.
		UpdateEquipment();
		equip_myItemName.text			=	"None";
		equip_myItemIntro.text			=	"None";
		equip_myItemImg.sprite			=	null;
		equip_myItemImg.color			=	new Color(equip_myItemImg.color.r, equip_myItemImg.color.g, equip_myItemImg.color.b, 0);

		equip_equipBtn.onClick.RemoveAllListeners();
		equip_equipBtn.onClick.AddListener(OnEquipBtn);
		equip_closeBtn.onClick.RemoveAllListeners();
		equip_closeBtn.onClick.AddListener(OnEquipCloseBtn);

		// Requests one slot more than the artifact count for the leading "none" entry, so 3
		// artifacts give 4 containers.
		scrollRectManager.ShowListByPage(itemContainerPrefab, artifactList.Count + 1);
	}

	/// <summary>
	/// Runs when the scroll list reports that it has finished loading; an empty list is skipped.
	/// </summary>
	void FinishLoading()
	{
		if (scrollRectManager.GetItemList().Count != 0)
		{
			itemList					=	scrollRectManager.GetItemList();

			for (int i = 0; i < itemList.Count; i++)
			{
				ItemContainer	temp	=	null;
				if (itemList[i].GetComponent<ItemContainer>())
				{
					temp		=	itemList[i].GetComponent<ItemContainer>();
				}
				else
				{
					Debug.LogError("Cannot find material container!");
				}

				// Slot 0 becomes the "none" entry. Every other slot i is filled from
				// artifactList[i-1] with its amount, so slot 1 holds the first artifact.
				if (i == 0)
				{
					temp.InitNone();
					Button	button		=	temp.GetComponent<Button>();
					if (temp.GetComponent<Button>())
					{
						// temp is declared inside the loop, so each lambda captures its own
						// container rather than the last one.
						button.onClick.AddListener(() => SelectItem(temp));
					}
				}
				else
				{
					temp.InitItem(artifactList[i-1].itemType, artifactList[i-1].amount);
					Button	button		=	temp.GetComponent<Button>();
					if (temp.GetComponent<Button>())
					{
						button.onClick.AddListener(() => SelectItem(temp));
					}
				}
			}
		}
	}

	/// <summary>
	/// Tapping a new entry highlights it, clears the old highlight and previews the new one. An
	/// entry with a null item type, such as the "none" slot, previews as "None". Tapping the
	/// selected entry again deselects it and blanks the preview.
	/// </summary>
	void	SelectItem(ItemContainer _item)
	{
		if (_item != selectedItem)
		{
			_item.Selected();
			if (selectedItem != null)
			{
				selectedItem.Deselected();
			}
			selectedItem						=	_item;
			if (selectedItem.GetItemType() != null)
			{
				equip_myItemName.text			=	selectedItem.GetItemType().name;
				equip_myItemIntro.text			=	selectedItem.GetItemType().description;
				equip_myItemImg.sprite			=	Resources.Load<Sprite>(selectedItem.GetItemType().path);
				equip_myItemImg.color			=	new Color(equip_myItemImg.color.r, equip_myItemImg.color.g, equip_myItemImg.color.b, 1);
			}
			else
			{
				equip_myItemName.text			=	"None";
				equip_myItemIntro.text			=	"None";
				equip_myItemImg.sprite			=	null;
				equip_myItemImg.color			=	new Color(equip_myItemImg.color.r, equip_myItemImg.color.g, equip_myItemImg.color.b, 0);
			}
		}
		else
		{
			_item.Deselected();
			selectedItem						=	null;
			equip_myItemName.text				=	"None";
			equip_myItemIntro.text				=	"None";
			equip_myItemImg.sprite				=	null;
			equip_myItemImg.color				=	new Color(equip_myItemImg.color.r, equip_myItemImg.color.g, equip_myItemImg.color.b, 0);
		}
	}

	/// <summary>
	/// Selects index 1, the first real artifact, directly rather than through the toggle in
	/// SelectItem. It needs FinishLoading to have filled itemList with at least two entries.
	/// </summary>
	public	void	SelectItem_Tutorial()
	{
		selectedItem					=	itemList[1].GetComponent<ItemContainer>();
		selectedItem.Selected();
		equip_myItemName.text			=	selectedItem.GetItemType().name;
		equip_myItemIntro.text			=	selectedItem.GetItemType().description;
		equip_myItemImg.sprite			=	Resources.Load<Sprite>(selectedItem.GetItemType().path);
		equip_myItemImg.color			=	new Color(equip_myItemImg.color.r, equip_myItemImg.color.g, equip_myItemImg.color.b, 1);
	}

	/// <summary>
	/// Returns to the info panel whether or not anything is selected. With a selection, one unit of
	/// the chosen artifact leaves the inventory and the previously equipped one goes back. The
	/// monster then stores the chosen type cast to Artifact, which is null for an entry with no
	/// item type. Finally it is saved and the info texts are refreshed.
	/// </summary>
	public	void	OnEquipBtn()
	{
		SoundManager.Instance.PlaySideButtonSound();
		infoObj.SetActive(true);
		equipObj.SetActive(false);

		if (selectedItem != null)
		{
			if (selectedItem.GetItemType() != null)
			{
				ItemManager.DeductItem(selectedItem.GetItemType(), 1);
			}
			if (monster.ArtifactEquipped != null)
			{
				ItemManager.AddItem(monster.ArtifactEquipped, 1);
			}
			monster.ArtifactEquipped	=	selectedItem.GetItemType() as Artifact;
			MonsterManager.Instance.CommitMonster(monster);
			UpdateMonsterStat();
			UpdateEquipment();
			selectedItem				=	null;
		}
	}

	/// <summary>
	/// Returns to the info panel without changing equipment and drops the selection.
	/// </summary>
	void	OnEquipCloseBtn()
	{
		SoundManager.Instance.PlayCloseButtonSound();
		infoObj.SetActive(true);
		equipObj.SetActive(false);
		UpdateMonsterStat();
		UpdateEquipment();
		selectedItem					=	null;
	}

	/// <summary>
	/// Null callbacks are ignored. Each call adds another subscriber, so a callback added twice
	/// runs twice on close.
	/// </summary>
	public	void	AddCloseButton(Action _callback)
	{
		if (_callback != null)
		{
			OnClose						+=	_callback;
		}
	}

	private void HandleBackButton ()
	{
		// Back-button handling stays off until the tutorial state reaches Complete.
		if (TutorialManager.TutorialProgress != (int)TutorialState.Complete) {
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// While the popup is open, Escape closes the equip panel first, and the info panel on
			// a later press. While it is closed, Escape goes to the home screen.
			if (dimBackground.activeSelf)
			{
				if (equipObj.activeSelf)
				{
					OnEquipCloseBtn();
				}
				else if (infoObj.activeSelf)
				{
					OnInfoCloseBtn();
				}
			}
			else
			{
				BottomPanel.GetInstance().ButtonClick_Home();
			}
		}
	}
}
