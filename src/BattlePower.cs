/// <summary>
/// Tracks a power gauge as a level count plus a fill value. IncreasePower adds to the fill and
/// turns each full maxValue into one level. With maxValue 100 and maxLevel 5, level 0 at 90 plus
/// 230 gives 320, then 220, 120 and 20, ending at level 3 with 20. Once maxLevel is reached the
/// fill is pinned at maxValue. ConsumePower subtracts levels only when enough are held, and it
/// empties the fill if the gauge was full.
/// </summary>
public struct BattlePower
{
    private int maxValue;
    private int maxLevel;
    private int currentLevel;
    private float currentValue;

    public BattlePower (int maxLevel, int maxValue, int currentLevel, float currentValue)
    {
        this.maxLevel = maxLevel;
        this.maxValue = maxValue;
        this.currentLevel = currentLevel;
        this.currentValue = currentValue;
    }

    public int MaxLevel { get { return maxLevel; } }
    public int MaxValue { get { return maxValue; } }
    public int CurrentLevel { get { return currentLevel; } }
    public float CurrentValue { get { return currentValue; } }

    public void IncreasePower (float value)
    {
        currentValue += value;
        while (currentValue >= maxValue)
        {
            if (currentLevel < maxLevel)
            {
                currentLevel++;
                currentValue -= maxValue;
            }

            if (currentLevel >= maxLevel)
            {
                currentValue = maxValue;
                break;
            }
        }
    }

    public void ConsumePower(int level)
    {
        if (currentLevel >= level)
        {
            currentLevel -= level;
            if (currentValue >= maxValue)
            {
                currentValue = 0;
            }
        }
    }
}
