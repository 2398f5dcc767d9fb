/*
 * Store dialog. When shown, it finds or adds an IAPAndroidController, initialises it with the
 * database key, registers its handlers and requests every product id in IAPDatabase behind a
 * loading overlay. Buy buttons start a purchase and show the loading text. The success callback
 * hides the overlay and delivers the product according to its database type. An already-owned
 * result triggers a restore of the whole catalogue, which replays the owned purchases through the
 * same success handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IAPStoreDialog : MonoBehaviour {
	[SerializeField]
	private GameObject loadingPage;
	[SerializeField]
	private GameObject loadingAnim;
	[SerializeField]
	private GameObject loadingText;

	private IAPController iapController;

	public void ButtonClick_Buy(string productId) {
		if (iapController != null) {
			iapController.PurchaseProduct(productId);
			// Passing false for isShowAnim shows the loading text instead of the animation while
			// the purchase runs.
			ShowLoading(true, false);
		}
	}

	public void Show(bool value) {
		gameObject.SetActive(value);

		if (value) {
			Init();
		}
	}

	public void Close() {
		SoundManager.Instance.PlayCloseButtonSound();
		Show(false);
	}

	private void Hide() {
		Show(false);
	}

	private void Init() {
		GetIAPController();

		if (iapController == null)
			return;

		IAPDatabase database = IAPDatabase.GetDatabase();

		iapController.Init(database.androidPublicKey);

		// When billing is unsupported, the message callback hides the dialog and no listeners are
		// registered and no products are requested.
		if (iapController.CanMakePayment() == false) {
			MessageDialog.ShowMessage("Cannot make payment.", Hide);
			return;
		}

		AddIAPEventListeners();
		iapController.RequestProductList(database.productList.Select(x => x.productId).ToArray());
		ShowLoading(true, true);
	}

	private void GetIAPController() {
		iapController = GetComponent<IAPAndroidController>();
		if (iapController == null)
			iapController = gameObject.AddComponent<IAPAndroidController>();
	}

	private void AddIAPEventListeners() {
		iapController.AddRequestProductListSuccessfulEvent(OnRequestProductListSuccess);
		iapController.AddRequestProductListFailedEvent(OnRequestProductListFail);

		iapController.AddPurchaseSuccessfulEvent(OnPurchaseSuccess);
		iapController.AddPurchaseFailedEvent(OnPurchaseFail);
		iapController.AddPurchaseCanceledEvent(OnPurchaseCancel);
		iapController.AddPurchaseOwnedEvent(OnPurchaseOwned);
	}

	/// <summary>
	/// When hiding, only the page is switched off; the animation and text keep their last state.
	/// </summary>
	private void ShowLoading(bool isShow, bool isShowAnim = true) {
		loadingPage.SetActive(isShow);

		if (isShow) {
			loadingAnim.SetActive(isShowAnim);
			loadingText.SetActive(!isShowAnim);
		}
	}

	private void DeliverProduct(IAPProduct product) {
		// Delivery reads the database entry because the store reply carries only productId. For
		// example, a Diamond entry with productValue "100" adds 100 diamonds; other product types
		// deliver nothing.
		IAPProduct p = Array.Find(IAPDatabase.GetDatabase().productList, x => x.productId == product.productId);
		switch (p.productType) {
			case ProductType.Diamond:
				DeliverDiamond(int.Parse(p.productValue));
				break;
		}
	}

	private void DeliverDiamond(int amount) {
		UserData.Instance.Diamond += amount;
	}

	private void OnRequestProductListSuccess(List<IAPProduct> productList) {
		ShowLoading(false, true);
	}

	private void OnRequestProductListFail(string message) {
		MessageDialog.ShowMessage(message, Hide);
		ShowLoading(false, true);
	}

	private void OnPurchaseSuccess(IAPProduct product) {
		ShowLoading(false, true);
		DeliverProduct(product);
	}

	private void OnPurchaseFail(string message) {
		MessageDialog.ShowMessage(message, null);
		ShowLoading(false, true);
	}

	private void OnPurchaseCancel(string message) {
		MessageDialog.ShowMessage(message, null);
		ShowLoading(false, true);
	}

	/// <summary>
	/// No message is shown here. The loading overlay stays up until the restore reports a purchase
	/// through OnPurchaseSuccess.
	/// </summary>
	private void OnPurchaseOwned(string message) {
		if (iapController != null) {
			iapController.RestoreProduct(IAPDatabase.GetDatabase().productList.Select(x => x.productId).ToArray());
		}
	}
}
