/// <summary>
/// Serializable product record; productType and productValue decide what a purchase delivers.
/// </summary>
[System.Serializable]
public class IAPProduct {
	public string productId;
	public string productName;
	public string description;
	public string price;
	public string currencyCode;
	public bool isConsumable;
	public ProductType productType;
	public string productValue;
}
