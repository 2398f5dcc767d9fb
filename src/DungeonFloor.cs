/*
 * Keeps a floor's opponents in insertion order, filled by AddOpponentData and read back by index.
 */
using System.Collections.Generic;

public class DungeonFloor 
{
    public List<OpponentData> opponentDataList;

    public DungeonFloor ()
    {
        opponentDataList = new List<OpponentData>();
    }

    public void AddOpponentData (OpponentData opponentData)
    {
        opponentDataList.Add(opponentData);
    }

    public OpponentData GetOpponentData (int opponentIndex)
    {
        // An index outside the list throws ArgumentOutOfRangeException.
        return opponentDataList[opponentIndex];
    }
}
