/*
 * A plain container for one battle's outcome: win flag, gold, food and exp earned, time spent, tap
 * and kill counts, and dropped items.
 */
using System.Collections.Generic;

public class BattleResultData
{
    public bool isWin;
    public int goldEarned;
    public int foodEarned;
    public int expEarned;
    public float timeSpent;
    public int tapCount;
    public int monKilled;
    /// <summary>
    /// The constructor stores the caller's list reference itself, so later changes to that list
    /// show here.
    /// </summary>
    public List<Item> items;

    public BattleResultData (bool isWin, int goldEarned, int foodEarned, int expEarned, float timeSpent, int tapCount, int monKilled, List<Item> items)
    {
        this.isWin = isWin;
        this.goldEarned = goldEarned;
        this.foodEarned = foodEarned;
        this.expEarned = expEarned;
        this.timeSpent = timeSpent;
        this.tapCount = tapCount;
        this.monKilled = monKilled;
        this.items = items;
    }
}
