// Stand-in for Prime31 Google billing (GoogleSkuInfo): a product as the store lists it.
namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId { get; private set; }
		public string title { get; private set; }
		public string price { get; private set; }
		public string description { get; private set; }
		public string priceCurrencyCode { get; private set; }

		/// <summary>The stand-in knows only the id; it is also the title.</summary>
		public GoogleSkuInfo(string productId)
		{
			this.productId = productId;
			title = productId;
			price = string.Empty;
			description = string.Empty;
			priceCurrencyCode = string.Empty;
		}
	}
}
