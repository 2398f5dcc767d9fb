/*
 * Adapts the Prime31 GoogleIAB plugin to the IAPController contract. The request methods start
 * plugin queries or purchases, and the results come back through GoogleIABManager events. OnEnable
 * subscribes to those events and OnDisable unsubscribes. The isRestoreProcess flag lets one
 * inventory-query callback serve two flows: a product-list request turns SKU details into
 * IAPProduct entries, while a restore walks the owned purchases. Products flagged consumable in
 * IAPDatabase are consumed first and reported as completed only after the consume succeeds. Other
 * products are reported directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class IAPAndroidController : IAPController {

	/// <summary>
	/// Set by RestoreProduct and cleared by the product requests and by each query result or
	/// failure. It decides which flow the next inventory callback belongs to.
	/// </summary>
	private bool isRestoreProcess = false;
	/// <summary>
	/// Starts true, so CanMakePayment reports true until the plugin raises the
	/// billing-not-supported event.
	/// </summary>
	private bool canMakePayment = true;
	
	public override void Init(string androidPublicKey = "") {
		GoogleIAB.init(androidPublicKey);
	}
	
	public override bool CanMakePayment() {
		return canMakePayment;
	}

	public override void RequestProductList(string[] productIdList) {
		isRestoreProcess = false;

		GoogleIAB.queryInventory(productIdList);
	}

	public override void RequestProduct(string productId) {
		isRestoreProcess = false;
		GoogleIAB.queryInventory(new string[]{ productId });
	}

	public override void PurchaseProduct(string productId) {
		GoogleIAB.purchaseProduct(productId);
	}

	/// <summary>
	/// A null list starts no query, so no restore callback follows.
	/// </summary>
	public override void RestoreProduct(string[] productIdList = null) {
		if (productIdList != null) {
			isRestoreProcess = true;

			GoogleIAB.queryInventory(productIdList);
		}
	}
	
	private void OnAndroidBillingSupported() {
		canMakePayment = true;
	}

	private void OnAndroidBillingNotSupported(string error) {
		canMakePayment = false;
	}

	/// <summary>
	/// Shared callback for every queryInventory call; the flag set by whoever started the query
	/// picks the branch.
	/// </summary>
	private void OnAndroidProductListReceived(List<GooglePurchase> purchasedList, List<GoogleSkuInfo> itemList) {
		if (isRestoreProcess == false) {
			List<IAPProduct> productList = new List<IAPProduct>();

			foreach (GoogleSkuInfo item in itemList) {
				IAPProduct product = new IAPProduct();
				product.productId = item.productId;
				product.productName = item.title;
				product.price = item.price;
				product.description = item.description;
				product.currencyCode = item.priceCurrencyCode;

				productList.Add(product);
			}

			// An empty SKU list is reported as a failure, not as an empty success.
			if (productList.Count > 0) {
				if (OnRequestProductListCompleted != null) {
					OnRequestProductListCompleted(productList);
				}
			}
			else {
				if (OnRequestProductListFailed != null) {
					OnRequestProductListFailed("Failed to Retrieve Product List");
				}
			}
		}
		else {
			// Cleared before processing, so the next inventory result is treated as a product list
			// unless another restore starts.
			isRestoreProcess = false;
			ProcessRestoreProductList(purchasedList);

			if (OnRestoreFinished != null) {
				OnRestoreFinished();
			}
		}
	}

	private void OnAndroidRequestProductFailed(string error) {
		if (isRestoreProcess == false) {
			if (OnRequestProductListFailed != null) {
				OnRequestProductListFailed("Unable to request product list from App Store. " + error);
			}
		}
		else {
			isRestoreProcess = false;

			if (OnRestoreFailed != null) {
				OnRestoreFailed(error);
			}
		}
	}

	public void OnAndroidPurchaseSuccessful(GooglePurchase transaction) {
		// Consumables are not reported here. OnAndroidConsumeSuccessful reports them after the
		// consume, and a failed consume reaches listeners as a purchase failure.
		if (IsConsumable(transaction.productId))
			GoogleIAB.consumeProduct(transaction.productId);
		else {
			if (OnPurchaseCompleted != null) {
				IAPProduct product = new IAPProduct();
				product.productId = transaction.productId;

				OnPurchaseCompleted(product);
			}
		}
	}

	private void OnAndroidPurchaseFailed(string error, int errorCode) {
		// Error code 7 goes to the owned handler; every other code goes to the failure handler.
		if (errorCode == 7) {
			if (OnPurchaseOwned != null) {
				OnPurchaseOwned("Purchase Owned : " + error);
			}
		}
		else {
			if (OnPurchaseFailed != null) {
				OnPurchaseFailed("Purchase Unsuccessful. " + error);
			}
		}
	}

	public void OnAndroidConsumeSuccessful(GooglePurchase transaction) {
		if (OnPurchaseCompleted != null) {
			IAPProduct product = new IAPProduct();
			product.productId = transaction.productId;
			
			OnPurchaseCompleted(product);
		}
	}
	
	private void OnAndroidConsumeFailed(string error) {
		if (OnPurchaseFailed != null) {
			// The plugin's error text is dropped, so listeners receive only this fixed message.
			OnPurchaseFailed("Consume Unsuccessful.");
		}
	}

	/// <summary>
	/// Handles each owned purchase in turn. Consumables are consumed and reported through the
	/// consume callback; others are reported at once. A listener can therefore receive one
	/// OnPurchaseCompleted per owned product.
	/// </summary>
	private void ProcessRestoreProductList(List<GooglePurchase> purchasedList) {
		for (int i = 0; i < purchasedList.Count; i++) {
			string productId = purchasedList[i].productId;
			if (IsConsumable(productId))
				GoogleIAB.consumeProduct(productId);
			else {
				if (OnPurchaseCompleted != null) {
					IAPProduct product = new IAPProduct();
					product.productId = productId;
					OnPurchaseCompleted(product);
				}
			}
		}
	}

	/// <summary>
	/// Looks the id up in the IAPDatabase product list and returns that entry's isConsumable flag.
	/// </summary>
	private bool IsConsumable(string productId) {
		return System.Array.Find(IAPDatabase.GetDatabase().productList, x => x.productId == productId).isConsumable;
	}

	/// <summary>
	/// The subscriptions exist only while the component is enabled, so plugin events raised while
	/// it is disabled reach none of these handlers.
	/// </summary>
	private void OnEnable() {
		GoogleIABManager.billingSupportedEvent += OnAndroidBillingSupported;
		GoogleIABManager.billingNotSupportedEvent += OnAndroidBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent += OnAndroidProductListReceived;
		GoogleIABManager.queryInventoryFailedEvent += OnAndroidRequestProductFailed;
		GoogleIABManager.purchaseSucceededEvent += OnAndroidPurchaseSuccessful;
		GoogleIABManager.purchaseFailedEvent += OnAndroidPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += OnAndroidConsumeSuccessful;
		GoogleIABManager.consumePurchaseFailedEvent += OnAndroidConsumeFailed;
	}
	
	private void OnDisable() {
		GoogleIABManager.billingSupportedEvent -= OnAndroidBillingSupported;
		GoogleIABManager.billingNotSupportedEvent -= OnAndroidBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent -= OnAndroidProductListReceived;
		GoogleIABManager.queryInventoryFailedEvent -= OnAndroidRequestProductFailed;
		GoogleIABManager.purchaseSucceededEvent -= OnAndroidPurchaseSuccessful;
		GoogleIABManager.purchaseFailedEvent -= OnAndroidPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= OnAndroidConsumeSuccessful;
		GoogleIABManager.consumePurchaseFailedEvent -= OnAndroidConsumeFailed;
	}
}
