/*
 * Wraps Unity IAP as a single persistent object that registers the game's consumable products and
 * runs one purchase at a time. Awake keeps the first instance across scenes and destroys
 * duplicates; Start builds the product ID list from GameData and starts asynchronous
 * initialization, which fills the static store references in OnInitialized. BuyItem records the
 * pending product and callback, and BuyProductID then either starts the store purchase or reports
 * failure at once. The store answers later through ProcessPurchase or OnPurchaseFailed; every
 * outcome invokes the callback once and clears it, which frees BuyItem for the next request.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Assets.Source.DataControl.Profile;
using Assets.Source.Audio.Components;
using System.Collections.Generic;
using System;

public class Purchaser : MonoBehaviour, IStoreListener
{
	private static Purchaser instance_;

	/// <summary>
	/// Receives true only when ProcessPurchase sees the pending product; every failure path passes
	/// false.
	/// </summary>
	public delegate void PurchaseCallback(bool result);

	// call this to do item purchase
	// OnDone = callback delegate, bool result that tells about purchase result
	public void BuyItem(string id, PurchaseCallback OnDone)
	{
		// A non-null callback means a purchase is still open, so any further request is ignored
		// and never called back.
		if (OnDoneFn != null)
			return;

		// Set before BuyProductID because the failure paths there invoke and clear OnDoneFn
		// synchronously.
		pendingID = id;
		OnDoneFn = OnDone;
		BuyProductID(id);
	}

	/// <summary>
	/// The lazy lookup searches the scene when Awake has not yet run or the instance was destroyed.
	/// </summary>
	public static Purchaser Instance {
		get {
			if (instance_ == null) {
				instance_ = FindObjectOfType<Purchaser> ();
			}
			return instance_;
		}
	}

	static IStoreController m_StoreController; // The Unity Purchasing system.
	static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	/// <summary>
	/// Static like the store references, so the list built by the first Start survives scene loads.
	/// </summary>
	static List<string> itemIDs;

	/// <summary>
	/// Static; ProcessPurchase compares incoming product IDs against it with ordinal,
	/// case-sensitive equality.
	/// </summary>
	private static String pendingID;

	public PurchaseCallback OnDoneFn = null;          // called when purchase request is completed 

	void Awake ()
	{
		// The count includes this object, so two or more means another Purchaser already exists,
		// and this one removes itself before it can become the instance.
		var list = FindObjectsOfType<Purchaser>();
		if (list.Length >= 2) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		instance_ = this;
	}

	// Use this for initialization
	void Start()
	{
		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null) {
			// our consumables
			itemIDs = new List<string>();
			// Nine IDs from GameData; each string serves as both the generic ID and the Google
			// Play ID below.
			itemIDs.Add(GameData.smallCashAmt.id);
			itemIDs.Add(GameData.medCashAmt.id);
			itemIDs.Add(GameData.bigCashAmt.id);

			itemIDs.Add(GameData.smallDiaAmt.id);
			itemIDs.Add(GameData.medDiaAmt.id);
			itemIDs.Add(GameData.bigDiaAmt.id);
			itemIDs.Add(GameData.unlockAll.id);
			itemIDs.Add(GameData.permaDouble.id);

			itemIDs.Add(GameData.starterPack.id);

			// Begin to configure our connection to Purchasing
			InitializePurchasing();

			Debug.Log ("Purchasing Initialized!");
		}
	}

	public void InitializePurchasing()
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			// ... we are done here.
			return;
		}

		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Each ID is registered as Consumable and mapped to the identical Google Play ID.
		foreach (string itemID in itemIDs)
			builder.AddProduct(itemID, ProductType.Consumable, new IDs
			                   {
				{ itemID, GooglePlay.Name },
			});

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Returns the store's localized price string for the ID, or "NOT AVAILABLE" before
	/// initialization or when the lookup throws, for example when no product has that ID and WithID
	/// returns null.
	/// </summary>
	public string GetPriceText(string id)
	{
		try {
			if (IsInitialized()) {
				Product p = m_StoreController.products.WithID(id);
				return p.metadata.localizedPrice.ToString();
			} else {
				return "NOT AVAILABLE";
			}
		} catch (Exception) {
			return "NOT AVAILABLE";
		}
	}

	// called to kick off the in-app purchase lifecycle of Unity Purchasing.
	private void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		try {
			if (IsInitialized ()) {
				// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
				Product product = m_StoreController.products.WithID (productId);

				// If the look up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase) {
					Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
					// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
					m_StoreController.InitiatePurchase (product);
				} else {
					Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
					// Failure is reported synchronously, so the caller's callback can run before
					// BuyItem returns.
					if (OnDoneFn != null) {
						OnDoneFn (false);
						OnDoneFn = null;
					}
				}
			} else {
				Debug.Log ("BuyProductID FAIL. Not initialized.");
				if (OnDoneFn != null) {
					OnDoneFn (false);
					OnDoneFn = null;
				}
			}
		} catch (Exception e) {
			Debug.Log ("BuyProductID: FAIL. Exception during purchase. " + e);
			if (OnDoneFn != null) {
				OnDoneFn (false);
				OnDoneFn = null;
			}
		}
	}

	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases
				// are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");
		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;
	}

	/// <summary>
	/// On failure the static references stay null, so IsInitialized stays false and both purchases
	/// and price lookups report failure.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Success requires the delivered ID to equal pendingID; any other product, such as one
	/// delivered by restoration, reports false to a waiting callback.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// A consumable product has been purchased by this user.

		if (string.Equals(args.purchasedProduct.definition.id, pendingID, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			if (OnDoneFn != null) {
				OnDoneFn (true);
				OnDoneFn = null;
			}
		}
		else
		{
			// Both branches return Complete, so the store treats the transaction as finished even
			// when the callback received false.
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			if (OnDoneFn != null) {
				OnDoneFn (false);
				OnDoneFn = null;
			}
		}

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
		// and when that save is delayed.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

		// Clearing the callback ends the open purchase, so BuyItem accepts a new request.
		if (OnDoneFn != null) {
			OnDoneFn (false);
			OnDoneFn = null;
		}
	}
}
