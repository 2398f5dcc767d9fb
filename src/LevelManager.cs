/*
 * Looks up level-based caps in config tables, where level n reads index n-1. Levels at or past the
 * table length use the last entry: with 80 entries, level 95 reads index 79.
 */
using UnityEngine;

public static class LevelManager {
    const int monLevelCap = 80;
    public static int GetMonsterMaxExp(int level) {
        if(level >= GameConfig.instance.monsterExpList.Length) {
            level = GameConfig.instance.monsterExpList.Length;
        }
        return GameConfig.instance.monsterExpList[level - 1];
    }

    public static int GetPlayerMaxExp(int level) {
        if(level >= GameConfig.instance.playerExpList.Length) {
            level = GameConfig.instance.playerExpList.Length;
        }
        return GameConfig.instance.playerExpList[level - 1];
    }

    public static int GetPlayerMaxStamina(int level) {
        if(level >= GameConfig.instance.staminaCapList.Length) {
            level = GameConfig.instance.staminaCapList.Length;
        }
        return GameConfig.instance.staminaCapList[level - 1];
    }
}
