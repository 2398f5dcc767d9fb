// Stand-in for Prime31 Google billing (GoogleIAB): answers unpaid on a later frame unless a test sets TestPaid.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GoogleIAB
	{
		/// <summary>For tests only: when true a purchase succeeds.</summary>
		public static bool TestPaid;

		/// <summary>Billing is reported supported on a later frame.</summary>
		public static void init(string publicKey)
		{
			EngineHost.Later(GoogleIABManager.RaiseBillingSupported);
		}

		/// <summary>Answers each asked sku as a product, with no purchases.</summary>
		public static void queryInventory(string[] skus)
		{
			List<GoogleSkuInfo> items = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
				items.Add(new GoogleSkuInfo(sku));
			EngineHost.Later(() => GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), items));
		}

		public static void purchaseProduct(string sku)
		{
			EngineHost.Later(() => {
				if (TestPaid)
					GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase(sku));
				else
					GoogleIABManager.RaisePurchaseFailed("No payment is possible in this build.", 6);
			});
		}

		/// <summary>Only a paid purchase reaches this, so it succeeds.</summary>
		public static void consumeProduct(string sku)
		{
			EngineHost.Later(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(new GooglePurchase(sku)));
		}
	}
}
