/// <summary>
/// The player's gender, chosen once in the first-time screens.
/// </summary>
public enum Gender
{
	Male = 0,
	Female
}
