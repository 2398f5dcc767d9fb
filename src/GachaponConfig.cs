using UnityEngine;

/// <summary>
/// Configuration class for the gachapon. This class should be stored as an asset.
/// </summary>
public class GachaponConfig : ScriptableObject {

	/// <summary>
	/// Free-draw intervals are in seconds, compared with elapsed UTC time.
	/// </summary>
	public int freeGoldInterval;
	public int freeDiamondInterval;
	public int goldCost;
	public int diamondCost;
	public GachaponChance[] goldItemChance;
	public GachaponChance[] diamondItemChance;
}
