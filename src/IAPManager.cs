/*
 * Sells and restores three non-consumable products through Unity IAP and records each bought one
 * as a PlayerPrefs flag. Instance creates the one manager on first use and keeps it across scene
 * loads. A buy or restore sets up the store first when no controller is held yet. OnInitialized
 * stores the controller and extensions that later calls use. Purchases that succeed arrive in
 * ProcessPurchase and failures in OnPurchaseFailed, and both end in callScreen, which tells the
 * open shop screen.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener {

	private static IAPManager _instance;
	public static IAPManager Instance
	{
		get
		{
			if (_instance == null)
			{
				// Runs on first access only; DontDestroyOnLoad keeps this object when a new scene
				// opens, so later accesses return the same manager.
				_instance = new GameObject("IAPManager").AddComponent<IAPManager>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
	/// <summary>
	/// Each product's ID is the PlayerPrefs flag that buying it sets to 1.
	/// </summary>
	string idNoAds = "remove_ads";
	/// <summary>
	/// Null until OnInitialized runs; the buy and restore methods check it to decide whether to set
	/// up the store.
	/// </summary>
	IStoreController storeController;
	IExtensionProvider storeExtensions;

	void InitializePurchasing()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(idNoAds, ProductType.NonConsumable);
		builder.AddProduct(Constant.BUY_SECTION_3, ProductType.NonConsumable);
		builder.AddProduct(Constant.BUY_SECTION_4, ProductType.NonConsumable);
		UnityPurchasing.Initialize(this, builder);
	}

	public void BuyNoAds()
	{
		BuyProductID(idNoAds);
	}

	public void BuyWorld3()
	{
		BuyProductID(Constant.BUY_SECTION_3);
	}

	public void BuyWorld4()
	{
		BuyProductID(Constant.BUY_SECTION_4);
	}

	void BuyProductID(string productId)
	{
		if (storeController == null)
		{
			InitializePurchasing();
		}
		storeController.InitiatePurchase(productId);
	}

	/// <summary>
	/// Each product that the store still holds comes back through ProcessPurchase; onRestored runs
	/// when the store reports a restore.
	/// </summary>
	public void RestorePurchases(Action onRestored)
	{
		if (storeController == null)
		{
			InitializePurchasing();
		}
		storeExtensions.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions((bool result) =>
		{
			if (result)
			{
				onRestored();
			}
		});
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
		storeExtensions = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("IAP initialize failed " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string id = args.purchasedProduct.definition.id;
		PlayerPrefs.SetInt(id, 1);
		// Writes the flag to disk at once, so the purchase stays recorded even if the game stops
		// before any other save.
		PlayerPrefs.Save();
		callScreen(id, true);
		// Complete tells the store that the purchase is recorded and needs no further delivery.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("purchase failed " + product.definition.id + " " + failureReason);
		callScreen(product.definition.id, false);
	}

	// The menu sells the ad removal, the world screen the worlds; a screen that is not open is
	// not told.
	void callScreen(string productId, bool success)
	{
		MenuScript menu = FindObjectOfType<MenuScript>();
		SectionScript section = FindObjectOfType<SectionScript>();
		if (productId == idNoAds && menu != null)
		{
			if (success)
				menu.removeAd();
			else
				menu.purchaseFail();
		}
		else if (productId != idNoAds && section != null)
		{
			if (success)
				section.purchaseSection();
			else
				section.purchaseFail();
		}
	}
}
