/// <summary>
/// Pairs a dungeon id with a rating, both set once by the constructor.
/// </summary>
public class DungeonUnlock {

	public string dungeonId;
	public int rating;

	public DungeonUnlock(string dungeonId, int rating) {
		this.dungeonId = dungeonId;
		this.rating = rating;
	}
}
