/// <summary>
/// The axis a PositionAdjuster moves along.
/// </summary>
public enum Orientation
{
	Horizontal,
	Vertical
}
