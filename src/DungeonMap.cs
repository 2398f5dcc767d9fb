/*
 * Holds editor-assigned dungeon nodes and a lock flag, with no logic of its own.
 */
using UnityEngine;

public class DungeonMap: MonoBehaviour {

	public DungeonNode[] dungeonList;
	public bool			isLock;
}
