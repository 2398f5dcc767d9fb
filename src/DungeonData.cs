/*
 * Asset describing one dungeon: background, stamina cost, monster and boss drop groups, and
 * opponents.
 */
using UnityEngine;

public class DungeonData : ScriptableObject
{
    public string dungeonId;
    public string backgroundPath;
    public int staminaCost;

    public ItemDropChanceGroup[] monDropList;
    public ItemDropChanceGroup[] bossDropList;

    public OpponentData[] opponentDataList;
}
