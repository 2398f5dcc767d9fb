/*
 * Profile panel that is refilled every time it is enabled. It shows the avatar, name, level, exp
 * bar and time since first play, then a spawned copy of the favourite monster with its stats, the
 * owned monster count, the gender icon and the tap count. Data comes from UserData, MonsterManager
 * and PlayerPrefsManager. The close and avatar buttons forward to optional callbacks set by the
 * owner.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfile : MonoBehaviour
{
		public Image	imgProfilePic;
		public Text		txtPlayerName;
		public Text		txtPlayerLevel;
		public Text		txtPlayerExp;
		public Image	imgPlayerExpBar;
		public Text		txtTimePlayed;
		public Transform	trnMonContainer;
		public Image		imgMonElement;
		public Text		txtMonName;
		public Text		txtMonLevel;
		public Text		txtMonOwned;
		public GameObject	goMale;
		public GameObject	goFemale;
		public Text		txtTapCount;
	
		public System.Action OnClose;
		public System.Action OnAvatarClick;

		public void ButtonClick_Close()
		{
				if(OnClose != null){
						// The sound plays only when a callback is set, so a close button with no
						// handler is silent and does nothing.
						SoundManager.Instance.PlayCloseButtonSound();
						OnClose();
				}
		}

		public void ButtonClick_Avatar ()
		{
				if (OnAvatarClick != null) {
						OnAvatarClick ();
				}
		}

		public void InvalidateAvatar () {
				imgProfilePic.sprite = Resources.Load<Sprite> (AvatarDatabase.Instance.GetAvatarData(UserData.Instance.AvatarId).imagePath);
		}

		void OnEnable ()
		{
				InvalidateAvatar ();
				txtPlayerName.text = UserData.Instance.PlayerName;
				txtPlayerLevel.text = UserData.Instance.Level.ToString ();
				txtPlayerExp.text = UserData.Instance.Exp.ToString ();
				// The float casts avoid integer division: 30 exp of 120 max gives a fill of 0.25.
				imgPlayerExpBar.fillAmount = (float)UserData.Instance.Exp /(float)UserData.Instance.MaxExp;
				txtTimePlayed.text = FormatTimeSpan (System.DateTime.UtcNow - PlayerPrefsManager.GetFirstPlayTime ());

				//get favourite monster
				Monster monster = MonsterManager.Instance.GetFavouriteMonster ();
				// Clearing first stops monster copies piling up when the panel is enabled again.
				ClearMon ();				
				((GameObject)Instantiate (Resources.Load (monster.MonsterPath))).transform.SetParent (trnMonContainer, false);
				imgMonElement.sprite = ElementHelper.GetElementIconSprite (monster.ElementType);
				txtMonName.text = monster.MonsterName;
				txtMonLevel.text = monster.Level.ToString ();
				txtMonOwned.text = MonsterManager.Instance.GetMonsterList().Count.ToString();
				bool isMaleSelected = UserData.Instance.PlayerGender == Gender.Male;
				goMale.SetActive (isMaleSelected);
				goFemale.SetActive (!isMaleSelected);
				txtTapCount.text = UserData.Instance.TapCount.ToString();
		}

		void ClearMon ()
		{
				while (trnMonContainer.childCount > 0)
				{
						Transform child = trnMonContainer.GetChild (0);
						// Detaching before the deferred Destroy lowers childCount so the loop
						// ends.
						child.SetParent (null);
						Destroy (child.gameObject);
				}
		}

		string FormatTimeSpan (System.TimeSpan timeSpan)
		{
				// Only days, hours and minutes are shown: 1 day 3 h 5 min 40 s reads "1D 3H 5M".
				int min = timeSpan.Minutes;
				int hr = timeSpan.Hours;
				int days = timeSpan.Days;
				return days.ToString() + "D " + hr.ToString() + "H " + min.ToString () + "M";
		}
}
