using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Gold and diamond draws each give one free draw per configured interval; otherwise they cost
/// currency.
/// </summary>
public class Gachapon : MonoBehaviour {

	public Text txtFreeGold;
	public Text txtGoldCost;
	public Text txtFreeDiamond;
	public Text txtDiamondCost;
	public GachaponResultDialog resultDialog;
	public GameObject screenBlocker;

	private DateTime lastFreeGoldTime;
	private DateTime lastFreeDiamondTime;
	private GachaponConfig gachaponConfig;
	private ItemType resultItemType;

	public GameObject goGoldFree;
	public GameObject goGoldCost;
	public GameObject goDiamondFree;
	public GameObject goDiamondCost;

	void Awake() {
		GooglePlayServiceController.Instance.StartSession();
		// The config asset must exist at this Resources path, or Start fails on the cost text.
		gachaponConfig = Resources.Load<GachaponConfig>("Data/Config/GachaponConfig");
	}

	void Start() {
		txtGoldCost.text = "x " + gachaponConfig.goldCost.ToString();
		txtDiamondCost.text = "x " + gachaponConfig.diamondCost.ToString();

		// Load free gacha time from playerpref.
		lastFreeGoldTime = PlayerPrefsManager.GetGachaponFreeGoldTime();
		// These times are compared against UtcNow, so they must be stored in UTC.
		lastFreeDiamondTime = PlayerPrefsManager.GetGachaponFreeDiamondTime();
		
		resultDialog.Hide();
		screenBlocker.SetActive(false);

		
		// Ordinary background music is stopped so the store track can play in its place.
		if (SoundManager.Instance.IsAudioPlaying(SoundManager.SoundChannel.BackgroundMusic))
			SoundManager.Instance.StopAudio(SoundManager.SoundChannel.BackgroundMusic);
		
		// Load all the sounds used in this scene.
		LoadSceneSounds();
		
		if (!SoundManager.Instance.IsAudioPlaying(SoundManager.SoundChannel.BackgroundMusicStore))
			SoundManager.Instance.PlayStoreMusic();
	}

	void Update() {
		InvalidateUI();
		HandleBackButton();
	}

	/// <summary>
	/// Event when player clicks on the gold gachapon button.
	/// </summary>
	public void ButtonClick_GachaponGold() {
		// Check if the elapsed time >= interval.
		if ( (DateTime.UtcNow - lastFreeGoldTime).TotalSeconds >= gachaponConfig.freeGoldInterval) {
			
			// Set free time.
			lastFreeGoldTime = DateTime.UtcNow;
			// The free time is saved before the draw, so restarting the game does not grant the
			// same free draw twice.
			PlayerPrefsManager.SetGachaponFreeGoldTime(DateTime.UtcNow);
			
			// Play gachapon and get reward.
			PlayGachapon(gachaponConfig.goldItemChance);
		}
		else {
			// Check if user has sufficient gold.
			if (UserData.Instance.Gold >= gachaponConfig.goldCost) {
				// Deduct gold.
				UserData.Instance.Gold -= gachaponConfig.goldCost;
				
				// Play gachapon and get reward.
				PlayGachapon(gachaponConfig.goldItemChance);
			}
			else {
				MessageDialog.ShowMessage("Insufficient gold.", null);
			}
		}
	}

	/// <summary>
	/// Event when player clicks on the diamond gachapon button.
	/// </summary>
	public void ButtonClick_GachaponDiamond() {
		// Check if the elapsed time >= interval.
		if ( (DateTime.UtcNow - lastFreeDiamondTime).TotalSeconds >= gachaponConfig.freeDiamondInterval) {
			
			// Set free time.
			lastFreeDiamondTime = DateTime.UtcNow;
			PlayerPrefsManager.SetGachaponFreeDiamondTime(DateTime.UtcNow);
			
			// Play gachapon and get reward.
			PlayGachapon(gachaponConfig.diamondItemChance);
		}
		else {
			// Check if user has sufficient diamond.
			if (UserData.Instance.Diamond >= gachaponConfig.diamondCost) {
				// Deduct diamond.
				UserData.Instance.Diamond -= gachaponConfig.diamondCost;
				
				// Play gachapon and get reward.
				PlayGachapon(gachaponConfig.diamondItemChance);
			}
			else {
				MessageDialog.ShowMessage("Insufficient diamond.", null);
			}
		}
	}

	/// <summary>
	/// Invalidates all the gachapon UI. This method is to be called every update.
	/// </summary>
	private void InvalidateUI() {
		// Gold.
		TimeSpan timeElapsed = (DateTime.UtcNow - lastFreeGoldTime);
		// Elapsed seconds at or above the interval mean a free draw is ready, and the button shows
		// the free face.
		if (timeElapsed.TotalSeconds >= gachaponConfig.freeGoldInterval) {
			txtFreeGold.text = "0H 0M 0S";
			goGoldFree.SetActive(true);
			goGoldCost.SetActive(false);
		}
		else {
			// The remaining time is truncated; for example interval 3600 and 3599.7 elapsed gives
			// 1, shown as "0H 0M 1S".
			txtFreeGold.text = FormatDuration(gachaponConfig.freeGoldInterval - (int) timeElapsed.TotalSeconds);
			goGoldFree.SetActive(false);
			goGoldCost.SetActive(true);
		}

		// Diamond.
		timeElapsed = (DateTime.UtcNow - lastFreeDiamondTime);
		if (timeElapsed.TotalSeconds >= gachaponConfig.freeDiamondInterval) {
			txtFreeDiamond.text = "0H 0M 0S";
			goDiamondFree.SetActive(true);
			goDiamondCost.SetActive(false);
		}
		else {
			txtFreeDiamond.text = FormatDuration(gachaponConfig.freeDiamondInterval - (int) timeElapsed.TotalSeconds);
			goDiamondFree.SetActive(false);
			goDiamondCost.SetActive(true);
		}
	}

	/// <summary>
	/// Converts the seconds into a preferable format.
	/// </summary>
	/// <returns>The duration.</returns>
	/// <param name="duration">Duration in seconds.</param>
	private string FormatDuration(int duration) {
		// For example 3725 seconds gives 5 seconds, then 62 minutes becomes 2 minutes, then 1
		// hour: "1H 2M 5S".
		int seconds = duration % 60;
		duration /= 60;
		int minutes = duration % 60;
		duration /= 60;
		int hours = duration;
		return hours + "H " + minutes + "M " + seconds + "S";
	}

	/// <summary>
	/// Runs through Invoke by name, so renaming this method breaks the delayed call.
	/// </summary>
	private void ShowResultDialog() {

		// Since only bag item or mon eggs can be obtained here, check the item type.
		if (resultItemType == null) {
			Debug.LogError("Gachapon get item = null");
		}
		else {
			resultDialog.Show(resultItemType); 
		}
		screenBlocker.SetActive(false);
		// Clearing the result keeps a later call from showing a stale item.
		resultItemType = null;
	}

	/// <summary>
	/// Plays the gachapon given the chance list for item groups.
	/// </summary>
	/// <param name="chanceList">Chance list.</param>
	private void PlayGachapon(GachaponChance[] chanceList) {
		
		// Get a random item group (first phase RNG).
		float randomChance = UnityEngine.Random.value;
		// Cumulative pick: with chances 0.7 and 0.3 and a roll of 0.8, the second group wins.
		float chanceSum = 0;
		GachaponChance chance = null;
		foreach (GachaponChance _chance in chanceList) {
			chanceSum += _chance.chance;
			// Once the running sum reaches 1 that group is always taken, so float rounding cannot
			// leave the roll unmatched.
			if (chanceSum >= 1 || randomChance < chanceSum) {
				chance = _chance;
				break;
			}
		}

		// Get a random item given the item group (second phase RNG).
		ItemType resultItem = null;
		if (chance != null){
			resultItem = GetRandomItemFromGroup(chance);
		}else {
			Debug.LogError("Gachapon chance list may not sum to 1.");
		}
		
		
		// Tutorial action happens here.
		if(TutorialManager.TutorialProgress != (int)TutorialState.Complete){
			// While the tutorial is active, the random result is replaced by a fixed item chosen
			// by favourite element.
			string _id = string.Empty;
			switch(TutorialManager.favouriteElement){
			case Element.Fire:
				_id = "es0101";
				break;
			case Element.Air:
				_id = "es0102";
				break;
			case Element.Earth:
				_id = "es0103";
				break;
			case Element.Water:
				_id = "es0104";
				break;
			default:
				_id = "es0101";
				break;
			}

			ItemType _item = ItemDatabase.GetItemType(_id);
			if(_item){
				resultItem = _item;
			}else {
				Debug.LogError("Tutorial: Evolve material Id not found.");
			}
		}
		// Tutorial action end here.


		// Sound action happens here.
		SoundManager.Instance.PlayGachaponTriggerSound();
		// The result is stored before the delay ends, and the blocker stops further clicks until
		// the dialog shows.
		this.Invoke("ShowResultDialog", 0.5f);
		resultItemType = resultItem;
		screenBlocker.SetActive(true);
	}

	private void PlayFallingSound(){
		Invoke("ShowResultDialog", 2f);
	}
	
	/// <summary>
	/// Gets a random item of itemType - monster, bag item, potion or artifact.
	/// </summary>
	/// <returns>The random item from group.</returns>
	/// <param name="itemGroup">Item group.</param>
	private ItemType GetRandomItemFromGroup(GachaponChance itemGroup) {
		// An empty filter result returns null, which ShowResultDialog logs instead of showing.
		ItemType[] itemTypes = ItemDatabase.GetItemTypeListByFilter(itemGroup.itemCategory, itemGroup.rarity);
		ItemType result = null;
		if (itemTypes.Length > 0) {
			result = itemTypes[UnityEngine.Random.Range(0, itemTypes.Length)];
		}
		return result;
	}
	
	private void LoadSceneSounds() {
		SoundManager.Instance.LoadAudioClipByName("Gachapon BGM");
		SoundManager.Instance.LoadAudioClipByName("Gachapon Button");
		SoundManager.Instance.LoadAudioClipByName("General Button");
	}

	private void HandleBackButton() {
		// Disable back button.
		if (TutorialManager.TutorialProgress != (int)TutorialState.Complete) return;

		// Escape closes the open result dialog first, so the reward is delivered before leaving.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (resultDialog.gameObject.activeSelf)
				resultDialog.ButtonClick_Close();
			else
				BottomPanel.GetInstance().ButtonClick_Home();
		}
	}
}
