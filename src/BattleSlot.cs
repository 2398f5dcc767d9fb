/*
 * Shows one battle participant. Init reparents a monster object into the slot and sets its element
 * icon and level, and Invalidate refreshes the HP bar and text from that object's BattleMonster
 * component. SetSelected swaps the standby and battle views, and ShowLoseState greys every Image
 * under the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleSlot : MonoBehaviour
{
		public Transform 	monsterContainer;
		public Image		elementIcon;
		public ProgressBar	hpBar;
		public Text			txtLevel;
		public Text			txtHp;
		
		public GameObject	goStandby;
		public GameObject	goBattle;
		public GameObject	goHp; // hp bar
		public Text			txtStandby;
	
		private GameObject	monsterObject;
		
		public void Init (GameObject monsterObject, int level)
		{
				this.monsterObject = monsterObject;
				monsterObject.transform.SetParent (monsterContainer, false);
				
				elementIcon.sprite = ElementHelper.GetElementIconSprite (monsterObject.GetComponent<BattleMonster> ().ElementType);
				txtLevel.text = level.ToString ();
				SetSelected (false);
		}
		
		public void Invalidate ()
		{
				// Needs Init to have run first, because monsterObject is only assigned there.
				BattleMonster	temp = monsterObject.GetComponent<BattleMonster>();
				hpBar.Value = temp.CurrentHp / temp.MaxHp;
				txtHp.text = temp.CurrentHp.ToString ("0");
		}
		
		public void SetSelected (bool value)
		{
				goStandby.SetActive (!value);
				goBattle.SetActive (value);
				goHp.SetActive (value);
		}
		
		public void ShowLoseState ()
		{
				DarkerImageRecursive (transform);
		}
		
		/// <summary>
		/// Walks depth-first, tinting the slot itself and every descendant that has an Image grey,
		/// whatever its current colour.
		/// </summary>
		void DarkerImageRecursive (Transform transform)
		{
				Image img = transform.GetComponent<Image> ();
				if (img) {
						img.color = Color.grey;
				}
				
				foreach (Transform child in transform) {
						DarkerImageRecursive (child);
				}
		}
}
