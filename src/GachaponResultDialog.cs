using UnityEngine;
using UnityEngine.UI;
using ExtensionMethods;

/// <summary>
/// Holds one result until close; the item is added to inventory only when the dialog closes.
/// </summary>
public class GachaponResultDialog : MonoBehaviour {

	public Image imgItem;
	public Text txtItemName;
	public RectTransform monContainer;

	// Rarity.
	public Image rarityColor;
	public Transform rarityStar;
	
	private MonsterType resultMonType;
	private ItemType resultItemType;
	
	/// <summary>
	/// Event when player clicks on close button.
	/// </summary>
	public void ButtonClick_Close_Tutorial() {
		SoundManager.Instance.PlayCloseButtonSound();
		DeliverItem();
	}

	/// <summary>
	/// The tutorial close delivers without hiding, while this one also hides the dialog.
	/// </summary>
	public void ButtonClick_Close() {
		SoundManager.Instance.PlayCloseButtonSound();
		DeliverItem();
		this.Hide();
	}

	/// <summary>
	/// Show this dialog with the resulting item.
	/// </summary>
	/// <param name="itemType">Item type.</param>
	public void Show(ItemType itemType) {
		
		gameObject.SetActive(true);
		
		imgItem.gameObject.SetActive(true);
		imgItem.sprite = ResourcesManager.GetSprite(itemType.path);
		txtItemName.text = itemType.name;
		resultItemType = itemType;
		
		HideStar();
		// Default frame colour, replaced only for artifacts.
		rarityColor.color = new Color32(66,54,22,255);

		if (itemType.category == ItemCategory.MON_EGG) {
			// An egg becomes a random tier-0 monster when shown, and that monster is what close
			// delivers.
			resultMonType = GetRandomTier0MonsterType();
			ShowMonster();
		}
		else if (itemType.category == ItemCategory.ARTIFACT) {
			rarityColor.color = RarityHelper.GetRarityColor(itemType.rarity);
			ShowStar((int)itemType.rarity);
		}
	}

	private void HideStar() {
		foreach (Transform trans in rarityStar) {
			trans.gameObject.SetActive(false);
		}
	}

	private void ShowStar(int _value){
		int i = 0;
		foreach (Transform trans in rarityStar) {
			// Stars are shown for indices 0 through the rarity value, so rarity 2 lights three
			// stars.
			if(i <= _value) trans.gameObject.SetActive(true);
			i++;
		}
	}

	/// <summary>
	/// Hides this dialog.
	/// </summary>
	public void Hide() {
		
		gameObject.SetActive(false);
		
		resultMonType = null;
		// The spawned monster model is removed so the next result starts with an empty container.
		monContainer.ClearChildren();
	}
	
	/// <summary>
	/// Shows the monster in the egg.
	/// </summary>
	private void ShowMonster() {
		txtItemName.text = resultMonType.monName;
		imgItem.gameObject.SetActive(false); // Hide egg image.
		GameObject monPrefab = GameObject.Instantiate( Resources.Load(resultMonType.monsterPath) ) as GameObject;
		monPrefab.transform.SetParent(monContainer, false);
	}
	
	/// <summary>
	/// Deliver the item to the inventory system.
	/// </summary>
	private void DeliverItem() {
		
		// Categories other than those listed deliver nothing.
		switch (resultItemType.category) {
		case ItemCategory.MATERIAL:
		case ItemCategory.ARTIFACT:
			DeliverBagItem(resultItemType);
			break;
		case ItemCategory.MON_EGG:
			DeliverMonster(resultMonType);
			break;
		case ItemCategory.FOOD_PACK_1:
		case ItemCategory.FOOD_PACK_2:
		case ItemCategory.FOOD_PACK_3:
			DeliverFood( ItemManager.GetFoodPackAmount(resultItemType.category));
			break;
		}
	}
	
	
	/// <summary>
	/// Delivers the item (BagItem) to Item System.
	/// </summary>
	/// <param name="itemType">Item type.</param>
	private void DeliverBagItem(ItemType itemType) {
		ItemManager.AddItem(itemType, 1);
	}
	
	/// <summary>
	/// Delivers the monster to Monster Manager.
	/// </summary>
	/// <param name="monType">Mon type.</param>
	private void DeliverMonster(MonsterType monType) {
		MonsterManager.Instance.AddMonster(monType.typeId);
	}
	
	/// <summary>
	/// Delivers the food to the player account.
	/// </summary>
	/// <param name="amount">Amount.</param>
	private void DeliverFood(int amount) {
		UserData.Instance.Food += amount;
	}
	
	/// <summary>
	/// Gets a random tier0 monster type.
	/// </summary>
	/// <returns>The random tier0 monster type.</returns>
	private MonsterType GetRandomTier0MonsterType() {
		MonsterType[] list = MonsterFactory.GetTier0List();
		return list[ UnityEngine.Random.Range(0, list.Length) ];
	}
}
