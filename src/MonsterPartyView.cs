/*
 * Shows one party slot: a monster's name, level, element icon and model. Each Init destroys the
 * previous model before creating the new one, so a slot holds only one model; GetMonster returns
 * the monster last passed to Init, or null before any call.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterPartyView : MonoBehaviour
{
	[SerializeField]
	private	RectTransform	myMonsterContainer;
	[SerializeField]
	private	Text			myName;
	[SerializeField]
	private	Text			myLevel;
	[SerializeField]
	private	Image			myElement;

	private	RectTransform	myMonster;
	private	Monster			monster;

	public void		Init(Monster _monster)
	{
		if (myMonster != null)
		{
			GameObject	go	=	myMonster.gameObject;
			myMonster		=	null;
			Destroy(go);
		}
		monster				=	_monster;
		myName.text			=	monster.MonsterName;
		myLevel.text		=	monster.Level.ToString();
		myElement.sprite	=	ElementHelper.GetElementIconSprite(monster.ElementType);

		RectTransform	monsterPrefab		=	Resources.Load<RectTransform>(monster.MonsterPath);
		myMonster			=	Instantiate(monsterPrefab);
        myMonster.SetParent(myMonsterContainer, false);
		if (myMonster.GetComponent<Image>())
		{
			myMonster.GetComponent<Image>().SetNativeSize();
		}
	}

	public	Monster		GetMonster()
	{
		return	monster;
	}
}
