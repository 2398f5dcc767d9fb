/// <summary>
/// What an in-app product delivers; its productValue is the amount.
/// </summary>
public enum ProductType
{
	Diamond
}
