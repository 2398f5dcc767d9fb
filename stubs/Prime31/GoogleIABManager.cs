// Stand-in for Prime31 Google billing (GoogleIABManager): the events GoogleIAB raises.
using System;
using System.Collections.Generic;

namespace Prime31
{
	/// <summary>
	/// Only GoogleIAB's later-frame calls to the Raise methods fire these events, whereas Prime31's
	/// manager is a MonoBehaviour that raises them on messages from the native billing plugin.
	/// </summary>
	public class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
#pragma warning disable 0067 // never raised: the stand-in supports billing, answers queries and consumes
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore 0067

		internal static void RaiseBillingSupported()
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}

		internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(purchases, skus);
		}

		internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(purchase);
		}

		internal static void RaisePurchaseFailed(string error, int errorCode)
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(error, errorCode);
		}

		internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null)
				consumePurchaseSucceededEvent(purchase);
		}
	}
}
