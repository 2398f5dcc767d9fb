/*
 * A ScriptableObject of avatar entries, loaded once from Resources by the static constructor and
 * searched by avatarId.
 */
using UnityEngine;
using System;

[Serializable]
public class AvatarData
{
    public string avatarId;
    public string avatarName;
    public string imagePath;
}

public class AvatarDatabase :  ScriptableObject
{
    public static AvatarDatabase Instance;
    public AvatarData[] list;

    static AvatarDatabase()
    {
        Instance = Resources.Load<AvatarDatabase>("Data/Databases/AvatarDatabase");
    }

    public AvatarData GetAvatarData(string avatarId)
    {
        // Returns the first entry whose avatarId matches, or null when none does.
        return Array.Find(list, (AvatarData x) => x.avatarId == avatarId);
    }
}
