/*
 * Holds the dungeon array loaded from Resources and the player's unlocked list with best ratings,
 * which is read from and saved through PlayerPrefsManager. The static constructor loads both and
 * unlocks the next dungeon where allowed. It then selects the first loaded dungeon as current.
 * Unlock order and stage numbers follow the array order that Resources.LoadAll returns.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public static class DungeonManager
{
    private static DungeonData[] dungeonList;
    private static List<DungeonUnlock> unlockedList;

    private static DungeonData currentDungeon;

    static DungeonManager()
    {
        dungeonList = Resources.LoadAll<DungeonData>("Data/DungeonData");
        unlockedList = PlayerPrefsManager.GetUnlockedDungeonList();
        DungeonManager.UnlockNextDungeon();
        // Needs at least one DungeonData asset, since index 0 is read here and in
        // UnlockNextDungeon.
        currentDungeon = dungeonList[0];
    }

    public static void temp_UnlockDungeons()
    {
        foreach (DungeonData data in dungeonList)
        {
            UnlockDungeon(data.dungeonId, 0);
        }
    }

    public static void SetCurrentDungeon (string dungeonId)
    {
        // Sets null when no dungeon has that id, and GetOpponentData then throws
        // NullReferenceException.
        currentDungeon = GetDungeonData(dungeonId);
    }

    public static DungeonData GetCurrentDungeonData ()
    {
        return currentDungeon;
    }

    public static DungeonData GetDungeonData(string dungeonId)
    {
        return Array.Find(dungeonList, (DungeonData x) => x.dungeonId == dungeonId);
    }

    public static OpponentData GetOpponentData (int opponentIndex)
    {
        return currentDungeon.opponentDataList[opponentIndex];
    }

    public static List<DungeonUnlock> GetUnlockedDungeonList()
    {
        return unlockedList;
    }

    /// <summary>
    /// Keeps the highest rating for each dungeon and adds an unknown id with the given rating. The
    /// whole list is then saved.
    /// </summary>
    public static void SetDungeonResult (string dungeonId, int rating)
    {
        DungeonUnlock du = unlockedList.Find((DungeonUnlock x) => x.dungeonId == dungeonId);
        if (du != null)
        {
            if (rating > du.rating)
            {
                du.rating = rating;
            }
        }
        else
        {
            UnlockDungeon(dungeonId, rating);
        }

        PlayerPrefsManager.SetUnlockedDungeonList(unlockedList);
    }

    public static int GetStageNumber (string dungeonId)
    {
        for (int i = 0; i < dungeonList.Length; i++)
        {
            if (dungeonList[i].dungeonId == dungeonId)
            {
                // Stage numbers are 1-based array positions, and 0 means the id was not found.
                return i + 1;
            }
        }
        return 0;
    }

    public static bool UnlockNextDungeon()
    {
        bool isUnlocked = false;
        // Only the last unlocked entry decides the next unlock. If that entry is the second
        // dungeon with rating 2, the third dungeon is added with rating 0.
        DungeonUnlock du = unlockedList.Count > 0 ? unlockedList[unlockedList.Count - 1] : null;
        if (du == null)
        {
            DungeonManager.UnlockDungeon(dungeonList[0].dungeonId, 0);
            isUnlocked = true;
        }
        else
        {
            // A rating of 0 holds back the next dungeon.
            if (du.rating > 0)
            {
                string nextDungeonId = GetNextDungeonId(du.dungeonId);
                if (!string.IsNullOrEmpty(nextDungeonId))
                {
                    DungeonManager.UnlockDungeon(nextDungeonId, 0);
                    isUnlocked = true;
                }
            }
        }
        return isUnlocked;
    }

    /// <summary>
    /// Changes the list in memory only. Of the methods here, only SetDungeonResult saves it.
    /// </summary>
    private static void UnlockDungeon (string dungeonId, int rating = 0)
    {
        // Skips ids already present, so repeated unlocks add no duplicates and keep the stored
        // rating.
        if (!unlockedList.Any((DungeonUnlock x) => x.dungeonId == dungeonId))
        {
            unlockedList.Add(new DungeonUnlock(dungeonId, rating));
        }
    }

    private static string GetNextDungeonId (string dungeonId)
    {
        string nextId = null;
        for (int i = 0; i < dungeonList.Length; i++)
        {
            if (dungeonList[i].dungeonId == dungeonId)
            {
                // The last dungeon has no successor, so null is returned and nothing is unlocked.
                if (i + 1 < dungeonList.Length)
                {
                    nextId = dungeonList[i + 1].dungeonId;
                }
                break;
            }
        }
        return nextId;
    }
}
