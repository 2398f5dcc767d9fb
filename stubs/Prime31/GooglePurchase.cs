// Stand-in for Prime31 Google billing (GooglePurchase): a purchase of one sku.
namespace Prime31
{
	public class GooglePurchase
	{
		public string productId { get; private set; }

		public GooglePurchase(string productId)
		{
			this.productId = productId;
		}
	}
}
