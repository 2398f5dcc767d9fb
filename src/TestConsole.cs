/*
 * A debug panel that opens on a passcode screen. Once the entered text matches, it shows buttons
 * that change player data directly: gold, diamonds, food, stamina, level, monsters, items, dungeon
 * unlocks and a food exp multiplier. Each button writes through UserData, MonsterManager,
 * ItemManager or DungeonManager. Close destroys the whole panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestConsole : MonoBehaviour
{
    [SerializeField]
    private GameObject goAuthentication;
    [SerializeField]
    private GameObject goMain;
    [SerializeField]
    private InputField inpPass;

    private void Start()
    {
        // Opens on the passcode screen and keeps the main buttons hidden until authentication
        // succeeds.
        goAuthentication.SetActive(true);
        goMain.SetActive(false);
    }

    #region Button Event

    public void ButtonClick_Close()
    {
        Destroy(gameObject);
    }

    public void ButtonClick_Authenticate()
    {
        // A wrong entry does nothing: no message is shown and the passcode screen stays.
        if (inpPass.text == "<DEBUG_CONSOLE_PASSCODE>")
        {
            goAuthentication.SetActive(false);
            goMain.SetActive(true);
        }
    }

    public void ButtonClick_Gold1000()
    {
        // Adds to the current balance, like the other gold, diamond and food buttons, while the
        // stamina and Level50 buttons assign a value.
        UserData.Instance.Gold +=  1000;
    }

    public void ButtonClick_Gold100000()
    {
        UserData.Instance.Gold += 100000;
    }

    public void ButtonClick_Diamond1()
    {
        UserData.Instance.Diamond += 1;
    }

    public void ButtonClick_Diamond100()
    {
        UserData.Instance.Diamond += 100;
    }

    public void ButtonClick_Food10 ()
    {
        UserData.Instance.Food += 10;
    }

    public void ButtonClick_Food1000()
    {
        UserData.Instance.Food += 1000;
    }

    public void ButtonClick_StaminaFull()
    {
        // Fills stamina to MaxStamina, whereas Stamina1000 assigns 1000 directly.
        UserData.Instance.Stamina = UserData.Instance.MaxStamina;
    }

    public void ButtonClick_Stamina1000()
    {
        UserData.Instance.Stamina = 1000;
    }

    public void ButtonClick_Level1()
    {
        UserData.Instance.Level += 1;
    }

    public void ButtonClick_Level50()
    {
        // Sets level to 50 outright, while Level1 adds one to the current level.
        UserData.Instance.Level = 50;
    }

    public void ButtonClick_AllMon()
    {
		// Each click calls AddMonster for every listed id, so pressing again repeats the same
		// calls.
		MonsterManager.Instance.AddMonster ("mt010000");

		MonsterManager.Instance.AddMonster ("mt010101");
		MonsterManager.Instance.AddMonster ("mt010102");
		MonsterManager.Instance.AddMonster ("mt010103");
		MonsterManager.Instance.AddMonster ("mt010104");

		MonsterManager.Instance.AddMonster ("mt010201");
		MonsterManager.Instance.AddMonster ("mt010202");
		MonsterManager.Instance.AddMonster ("mt010203");
		MonsterManager.Instance.AddMonster ("mt010204");
		MonsterManager.Instance.AddMonster ("mt010205");
		MonsterManager.Instance.AddMonster ("mt010206");
		MonsterManager.Instance.AddMonster ("mt010207");
		MonsterManager.Instance.AddMonster ("mt010208");

		MonsterManager.Instance.AddMonster ("mt010301");
		MonsterManager.Instance.AddMonster ("mt010302");
		MonsterManager.Instance.AddMonster ("mt010303");
		MonsterManager.Instance.AddMonster ("mt010304");
		MonsterManager.Instance.AddMonster ("mt010305");
		MonsterManager.Instance.AddMonster ("mt010306");
		MonsterManager.Instance.AddMonster ("mt010307");
		MonsterManager.Instance.AddMonster ("mt010308");

		MonsterManager.Instance.AddMonster ("mt010401");
		MonsterManager.Instance.AddMonster ("mt010402");
		MonsterManager.Instance.AddMonster ("mt010403");
		MonsterManager.Instance.AddMonster ("mt010404");
		MonsterManager.Instance.AddMonster ("mt010405");
		MonsterManager.Instance.AddMonster ("mt010406");
		MonsterManager.Instance.AddMonster ("mt010407");
		MonsterManager.Instance.AddMonster ("mt010408");
    }

    public void ButtonClick_AllMat()
    {
        // Adds one of each MATERIAL type in ItemDatabase.itemTypeList per click.
        foreach (ItemType it in ItemDatabase.itemTypeList)
        {
            if (it.category == ItemCategory.MATERIAL)
            {
                ItemManager.AddItem(it, 1);
            }
        }
    }

    public void ButtonClick_AllArtifact()
    {
        // Same loop as AllMat, filtering for ARTIFACT types instead.
        foreach (ItemType it in ItemDatabase.itemTypeList)
        {
            if (it.category == ItemCategory.ARTIFACT)
            {
                ItemManager.AddItem(it, 1);
            }
        }
    }

    public void ButtonClick_UnlockAllDungeon()
    {
        // Unlocks every dungeon in memory with rating 0. DungeonManager saves the list only when a
        // dungeon result is set later.
        DungeonManager.temp_UnlockDungeons();
    }

    public void ButtonClick_FoodExpX1()
    {
        SetFoodExpMultiplier(1);
    }

    public void ButtonClick_FoodExpX100()
    {
        SetFoodExpMultiplier(100);
    }

    public void ButtonClick_FoodExpX10000()
    {
        SetFoodExpMultiplier(10000);
    }

    private void SetFoodExpMultiplier(int multiplier)
    {
        // Without an object named Scripts that has a MainMonScene, the multiplier stays unchanged,
        // so this works only in a scene that contains them.
        GameObject go = GameObject.Find("Scripts");
        if (go != null)
        {
            MainMonScene mms = go.GetComponent<MainMonScene>();
            if (mms != null)
            {
                // Replaces the multiplier rather than scaling it, so X1 restores 1.
                mms.foodExpMultiplier = multiplier;
            }
        }

    }

    #endregion
}
