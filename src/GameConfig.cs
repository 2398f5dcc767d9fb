/// <summary>
/// Game-wide tuning asset reached through instance, which the static constructor loads from
/// Resources. It holds hunger, exp, stamina and starting resource values and the level exp tables.
/// </summary>
public class GameConfig : UnityEngine.ScriptableObject
{
    public static GameConfig instance;
    public int hungerDegenTime;
    public float expPerSecond;
    public int hungerPerFood;
    public int expPerFood;
    public PredefinedMonster[] initialMonsterDataList;
    public int initialGold;
    public int initialDiamond;
    public int initialFood;
    public int staminaRegenValue;
    public int staminaRegenTime;
    public int[] staminaCapList;
    public string avatarId;
    public int[] playerExpList;
    public int[] monsterExpList;

    static GameConfig()
    {
        instance = UnityEngine.Resources.Load<GameConfig>("Data/Config/GameConfig");
    }
}
