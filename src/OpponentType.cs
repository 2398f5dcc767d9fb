/// <summary>
/// A normal opponent or a boss, which closes a dungeon floor.
/// </summary>
public enum OpponentType
{
	NORMAL,
	BOSS
}
