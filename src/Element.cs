/// <summary>
/// Monster and opponent elements; the order matches ElementHelper's index, which the favourite
/// element buttons pass in.
/// </summary>
public enum Element
{
	Neutral,
	Fire,
	Air,
	Earth,
	Water,
	Lightning,
	Magma,
	Grass,
	Ice
}
