using UnityEngine;

/// <summary>
/// Artifacts are a subclass of item.
/// </summary>
public class Artifact : ItemType {

	/// <summary>
	/// HP points which this artifact affects.
	/// </summary>
	public float hpValue;

	// Attack points which this artifact affects.
	public float atkValue;

	// Defense points which this artifact affects.
	public float defValue;

	// HP percentage which this artifact affects.
	public float hpPercent;

	// Attack percentage which this artifact affects.
	public float atkPercent;

	// Defense percentage which this artifact affects.
	public float defPercent;
	
}
