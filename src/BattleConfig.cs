/// <summary>
/// Asset fields holding battle tuning values for taps, power, potions and gold.
/// </summary>
public class BattleConfig : UnityEngine.ScriptableObject
{
    public float tapComboTime;
    public int powerPerTap;
    public int maxPowerValue;
    public int maxPowerLevel;
    public float potionStayTime;
    public int goldPerObject;
}
