/// <summary>
/// Values handed from one scene to the next.
/// </summary>
public static class GlobalData {

	/// <summary>
	/// The dungeon whose map WorldMap shows when coming back from a battle; WorldMap empties it
	/// once used, and empty means the latest unlocked map.
	/// </summary>
	public static string backToDungeonId;
}
