/*
 * Defines a platform-neutral in-app purchase contract. Subclasses implement the abstract request
 * methods against a store plugin and invoke the protected Action fields when results arrive.
 * Callers register listeners through the Add...Event methods and clear them all with
 * RemoveAllEventHandler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class IAPController : MonoBehaviour {
	
	/// <summary>
	/// Protected, so only subclasses can raise these; outside code reaches them only through the
	/// Add methods below.
	/// </summary>
	protected Action<List<IAPProduct>> OnRequestProductListCompleted;
	protected Action<string> OnRequestProductListFailed;

	protected Action<IAPProduct> OnPurchaseCompleted;
	protected Action<string> OnPurchaseFailed;
	protected Action<string> OnPurchaseOwned;
	protected Action<string> OnPurchaseCanceled;

	protected Action<string> OnRestoreFailed;
	protected Action OnRestoreFinished;

	public abstract void Init(string androidPublicKey = "");

	public abstract bool CanMakePayment();
	public abstract void RequestProductList(string[] productIdList);
	public abstract void RequestProduct(string productId);
	public abstract void PurchaseProduct(string productId);
	public abstract void RestoreProduct(string[] productIdList = null);

	/// <summary>
	/// Removing before adding keeps a handler registered at most once, so re-registering on every
	/// dialog open does not stack duplicate callbacks. Null handlers are ignored.
	/// </summary>
	public void AddRequestProductListSuccessfulEvent(Action<List<IAPProduct>> handler) {
		if (handler != null) {
			OnRequestProductListCompleted -= handler;
			OnRequestProductListCompleted += handler;
		}
	}
	
	public void AddRequestProductListFailedEvent(Action<string> handler) {
		if (handler != null) {
			OnRequestProductListFailed -= handler;
			OnRequestProductListFailed += handler;
		}
	}
	
	public void AddPurchaseSuccessfulEvent(Action<IAPProduct> handler) {
		if (handler != null) {
			OnPurchaseCompleted -= handler;
			OnPurchaseCompleted += handler;
		}
	}
	
	public void AddPurchaseFailedEvent(Action<string> handler) {
		if (handler != null) {
			OnPurchaseFailed -= handler;
			OnPurchaseFailed += handler;
		}
	}
	
	public void AddPurchaseOwnedEvent(Action<string> handler) {
		if (handler != null) {
			OnPurchaseOwned -= handler;
			OnPurchaseOwned += handler;
		}
	}
	
	public void AddPurchaseCanceledEvent(Action<string> handler) {
		if (handler != null) {
			OnPurchaseCanceled -= handler;
			OnPurchaseCanceled += handler;
		}
	}
	
	public void AddRestoreFailedEvent(Action<string> handler) {
		if (handler != null) {
			OnRestoreFailed -= handler;
			OnRestoreFailed += handler;
		}
	}
	
	public void AddRestoreFinishedEvent(Action handler) {
		if (handler != null) {
			OnRestoreFinished -= handler;
			OnRestoreFinished += handler;
		}
	}
	
	/// <summary>
	/// Drops every listener at once, including handlers that other objects added.
	/// </summary>
	public void RemoveAllEventHandler() {
		OnRequestProductListCompleted = null;
		OnRequestProductListFailed = null;
		OnPurchaseCompleted = null;
		OnPurchaseFailed = null;
		OnPurchaseOwned = null;
		OnPurchaseCanceled = null;
		OnRestoreFailed = null;
		OnRestoreFinished = null;
	}
}
