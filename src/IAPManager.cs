using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
	public static IAPManager Instance;

	public static string kProductIDRemoveAds = "com.altavan.makesquares.removeads";
	public static string kProductIDMoreBombs = "com.altavan.makesquares.25bombs";
	public static string kProductIDMoreSwapBlocks = "com.altavan.makesquares.25blockswaps";

	/// <summary>
	/// Shared by all instances. The first to reach Start becomes Instance and persists across
	/// scenes, and later ones destroy themselves. Instance is null until that first Start.
	/// </summary>
	private static bool hasOne = false;
	// Unity IAP objects 
	private static IStoreController m_StoreController; 
	/// <summary>
	/// Static, so the store connection outlives any one instance and Init skips setting it up
	/// again.
	/// </summary>
	private static IExtensionProvider m_StoreExtensionProvider; 
	static bool isPurchasing = false;

	void Start()
	{
		if (hasOne == false) {
			Instance = this;
			DontDestroyOnLoad (transform.gameObject); 
			hasOne = true;
			Init (); 
		} else {
			// Destroys the whole GameObject, including any other components on it.
			Destroy(transform.gameObject);
		}
	}

	void Init() {
		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null) {
			// Begin to configure our connection to Purchasing
			InitializePurchasing ();
		} 
	}

	/// <summary>
	/// Initialization is asynchronous. Until OnInitialized runs, BuyProductID raises a failed
	/// purchase and RestorePurchases only logs.
	/// </summary>
	public void InitializePurchasing() 
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			return;
		}

		// Create a builder, first passing in a suite of Unity provided stores.
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


		// Each product uses the same ID on both stores, so the store listings must use these exact
		// IDs. Remove-ads is non-consumable, and bombs and swap blocks are consumable.
		builder.AddProduct(kProductIDRemoveAds, ProductType.NonConsumable, new IDs() {
			{ kProductIDRemoveAds, AppleAppStore.Name },
			{ kProductIDRemoveAds, GooglePlay.Name }
		});
		builder.AddProduct(kProductIDMoreBombs, ProductType.Consumable, new IDs() {
			{ kProductIDMoreBombs, AppleAppStore.Name },
			{ kProductIDMoreBombs, GooglePlay.Name }
		});
		builder.AddProduct(kProductIDMoreSwapBlocks, ProductType.Consumable, new IDs() {
			{ kProductIDMoreSwapBlocks, AppleAppStore.Name },
			{ kProductIDMoreSwapBlocks, GooglePlay.Name }
		});

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize (this, builder);
	}

	bool IsInitialized() 
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null; 
	}

	public void BuyProductID(string productId) 
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			Debug.Log ("BuyProductID FAIL. Not initialized.");
			// Failures carry no product ID, so listeners must check IsSuccess before reading
			// ProductId.
			EventManager.Current.RaisePurchaseComplete (false);
			return;
		}

		Product product = m_StoreController.products.WithID (productId);
		if (product != null && product.availableToPurchase) {
			Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
			// Cleared again in ProcessPurchase and OnPurchaseFailed.
			isPurchasing = true;
			// Expect a response either through ProcessPurchase or OnPurchaseFailed.
			m_StoreController.InitiatePurchase (product);
		} else {
			Debug.Log (string.Format ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase: '{0}'", productId));
			EventManager.Current.RaisePurchaseComplete (false);
		}
	}

	/// <summary>
	/// Only iPhone and macOS players attempt a restore, and restored items arrive through
	/// ProcessPurchase. Elsewhere, and when not initialized, no event is raised.
	/// </summary>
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
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log ("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions ((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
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
		Debug.Log ("OnInitialized: PASS");

		// Purchasing has succeeded initializing. Collect our Purchasing references.
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}


	/// <summary>
	/// The store references stay null and nothing retries here, so later purchases fail until
	/// InitializePurchasing is called again.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Handlers of OnPurchaseComplete run synchronously inside this method, so any granting must
	/// finish there. Once Complete is returned, the purchase is not delivered again.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args) 
	{

		isPurchasing = false;
		// Ordinal comparison is case-sensitive. All three known products raise the same success
		// event with their ID. An unknown ID raises a failure and is still marked Complete.
		if (string.Equals (args.purchasedProduct.definition.id, kProductIDRemoveAds, StringComparison.Ordinal)) {
			Debug.Log (string.Format ("ProcessPurchase: SUCCESS. Bought: '{0}'", args.purchasedProduct.definition.id));
			EventManager.Current.RaisePurchaseComplete (true, args.purchasedProduct.definition.id);
		} else if (string.Equals (args.purchasedProduct.definition.id, kProductIDMoreBombs, StringComparison.Ordinal)) {
			Debug.Log (string.Format ("ProcessPurchase: SUCCESS. Bought: '{0}'", args.purchasedProduct.definition.id));
			EventManager.Current.RaisePurchaseComplete (true, args.purchasedProduct.definition.id);
		} else if (string.Equals (args.purchasedProduct.definition.id, kProductIDMoreSwapBlocks, StringComparison.Ordinal)) {
			Debug.Log (string.Format ("ProcessPurchase: SUCCESS. Bought: '{0}'", args.purchasedProduct.definition.id));
			EventManager.Current.RaisePurchaseComplete (true, args.purchasedProduct.definition.id);
		} else { 
			Debug.Log (string.Format ("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			EventManager.Current.RaisePurchaseComplete (false);
		}

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		isPurchasing = false;

		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		// This log uses the store-specific ID, while success events carry definition.id.
		EventManager.Current.RaisePurchaseComplete (false);
	}
}
