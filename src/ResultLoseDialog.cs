/*
 * Battle result dialog. ShowResult fills the texts, merges and grants item rewards, and adds exp,
 * gold, food and taps to UserData. After 0.5 s, FixedUpdate counts the earned exp into the bar,
 * levelling up on overflow, and then reveals the OK button. Win or lose music follows
 * result.isWin. Play again reloads the battle scene, and back stores the current dungeon id before
 * loading the world map.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ResultLoseDialog : MonoBehaviour
{
	public	Text			textLevel;
	public	Text			textExp;
	public	Text			textGoldEarned;
	public	Text			textFoodEarned;
	public	Text			textTimeSpent;
	public  Text			textTapCount;
	public	Image			imageAvatar;
	public	Transform		transformItemContainer;
	public	GameObject		itemTemplate;
	public	Image			expBar;
	public	GameObject		playAgainButton;
	public	GameObject		closeButton;
	public	GameObject		okButton;
	public	Text			txtPlayerName;
	public	Text			txtItemCount;
	/// <summary>
	/// Display-only copies of level, exp and max exp for the animation. UserData itself is updated
	/// in one step in ShowResult.
	/// </summary>
	private int				maxExp;
	private	double			currentExp;
	private double			expEarned;
	private	double			expPerSecond;
	private int				playerLevel;
	
	/// <summary>
	/// Set by PlayExpTween after the delay, and cleared once all earned exp has been counted.
	/// </summary>
	private	bool			isPlayExpTween;
	
	public void ButtonClick_PlayAgain()
	{
			SoundManager.Instance.PlaySideButtonSound();
			Application.LoadLevel("BattleScene");
	}
	
	public void ButtonClick_Back()
	{
			SoundManager.Instance.PlaySideButtonSound();
			GlobalData.backToDungeonId = DungeonManager.GetCurrentDungeonData().dungeonId;
			Application.LoadLevel("WorldMap");	
	}

	void Awake ()
	{
			// Detaching the template keeps it out of the item container, so only its clones
			// appear.
			itemTemplate.transform.SetParent (null, false);
			okButton.SetActive (false);
	}

	public void ShowResult (BattleResultData result)
	{
			playerLevel = UserData.Instance.Level;
			// These values are read before the rewards are added, so the animation starts from the
			// pre-battle values.
			currentExp = UserData.Instance.Exp;
			maxExp = UserData.Instance.MaxExp;
			
			imageAvatar.sprite = Resources.Load<Sprite> (AvatarDatabase.Instance.GetAvatarData(UserData.Instance.AvatarId).imagePath);
			textLevel.text = playerLevel.ToString();
			textExp.text = currentExp.ToString();
			textGoldEarned.text = result.goldEarned.ToString();
			textFoodEarned.text = result.foodEarned.ToString();
			textTimeSpent.text = "-- : -- : --";
			textTapCount.text = "-";
			expBar.fillAmount = (float)currentExp/maxExp;
			
			txtPlayerName.text = UserData.Instance.PlayerName;
			
			// Merging by item type means each type gets one tile and is granted once with the
			// summed amount.
			List<Item> itemGroup = RemoveDuplicateItems (result.items);
			int itemCount = 0;
			
			foreach(Item item in itemGroup)
			{
					GameObject itemObject = Instantiate (itemTemplate);
					itemObject.GetComponent<ItemGameObject>().Init (ResourcesManager.GetSprite (item.itemType.path), item.amount);
					itemObject.transform.SetParent (transformItemContainer, false);

					// Diamonds go to the user's diamond balance. Every other category goes to the
					// item inventory.
					if (item.itemType.category == ItemCategory.DIAMOND) {
							UserData.Instance.Diamond += item.amount;
					} else {
							ItemManager.AddItem (item.itemType, item.amount);
					}
					// Counts units, not tiles: tiles of 3 and 2 show 5.
					itemCount += item.amount;
			}
			txtItemCount.text = itemCount.ToString ();

			expEarned = result.expEarned;
			UserData.Instance.Exp += result.expEarned;
			UserData.Instance.Gold += result.goldEarned;
			UserData.Instance.Food += result.foodEarned;
			UserData.Instance.TapCount += result.tapCount;
		
			// Up to 240 exp fills at 120 per second, taking at most 2 s. Above that the rate is
			// half the total, so 1000 exp fills at 500 per second, also in 2 s.
			if(expEarned <= 240)
			{
					expPerSecond = 120;
			}
			else
			{
					expPerSecond = expEarned/2;
			}

			Invoke ("PlayExpTween", 0.5f);

			if( result.isWin )
			{
					SoundManager.Instance.LoadAudioClipByName("Battle Win");
					SoundManager.Instance.PlayWinMusic();
			}
			else
			{
					SoundManager.Instance.LoadAudioClipByName("Battle Lose");
					SoundManager.Instance.PlayLoseMusic();
			}
	}

	void FixedUpdate ()
	{
			if(isPlayExpTween)
			{
					if(expEarned > 0)
					{
							double tempExp = expPerSecond*Time.deltaTime;
							// The last step is clamped so no more than the earned exp is added.
							if(expEarned - tempExp < 0)
							{
									tempExp = expEarned;
							}
							expEarned -= tempExp;
							currentExp += tempExp;
						
							// Overflow carries into the next level: 110 of 100 becomes the next
							// level with 10, and maxExp is fetched for that level. One level-up is
							// applied per step.
							if(currentExp >= maxExp)
							{
									playerLevel++;
									currentExp -= maxExp;
									maxExp = LevelManager.GetPlayerMaxExp (playerLevel);
							}
					}
					else
					{
							// This branch runs on the step after expEarned reaches 0, so the OK
							// button appears one fixed step later.
							isPlayExpTween = false;
							OnCompleteUpdateExp();
					}	
					
					textExp.text = currentExp.ToString("0");
					expBar.fillAmount = (float)currentExp/maxExp;
					textLevel.text = playerLevel.ToString();
			}
	}
	
	private void PlayExpTween ()
	{	
			isPlayExpTween = true;
	}
	
	private void OnCompleteUpdateExp()
	{
			okButton.SetActive (true);
	}

	/// <summary>
	/// Builds new Item objects and leaves the inputs unchanged, summing amounts per itemType: A×2,
	/// B×1, A×3 becomes A×5, B×1.
	/// </summary>
	List<Item> RemoveDuplicateItems (List<Item> items)
	{
			List<Item> itemGroup = new List<Item>();
			
			foreach( Item item in items )
			{
					if( itemGroup.Exists(x => x.itemType == item.itemType) )
					{
							itemGroup.Find(x => x.itemType == item.itemType).amount += item.amount;
					}
					else
					{
							itemGroup.Add( new Item( item.itemType, item.amount ) );
					}
			}
			return itemGroup;
	}
	
	private string FormatTime(float time)
	{
			// Splits seconds into hours, minutes and seconds: 3725 gives "01 : 02 : 05".
			int seconds = ((int)time % 60);
			time /= 60;
			int minutes = ((int)time % 60);
			time /= 60;
			int hours = ((int)time);
			return hours.ToString ("00") + " : " + minutes.ToString ("00") + " : " + seconds.ToString ("00");
	}
}
