/*
 * Sells six consumable gold-ticket packs through Unity IAP from a singleton that persists across
 * scenes. Awake registers the products and starts UnityPurchasing.Initialize. The store answers
 * through the IStoreListener callbacks, where OnInitialized fills the static controller, extension
 * provider and product list that IsInitialized, BuyItem and RestorePurchases depend on. BuyItem
 * starts a purchase, and ProcessPurchase validates the receipt, reports it to Analytics and
 * credits the matching number of tickets to the player.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Analytics;

public class IAPManager : MonoSingleton<IAPManager>, IStoreListener{
	/// <summary>
	/// These are static, so all instances share one store connection; both stay null until
	/// OnInitialized runs.
	/// </summary>
	public static IStoreController		m_StoreController;
	public static IExtensionProvider	m_ExtensionProvider;
	public const string					m_productId_01 = "goldticket_30_android";
	public const string					m_productId_02 = "goldticket_50_android";
	public const string					m_productId_03 = "goldticket_110_android";
	public const string					m_productId_04 = "goldticket_345_android";
	public const string					m_productId_05 = "goldticket_600_android";
	public const string					m_productId_06 = "goldticket_1250_android";
	/// <summary>
	/// Starts empty until OnInitialized replaces it with the store's product list, which BuyItem
	/// indexes.
	/// </summary>
	public static Product[] m_List_Product = new Product[]{};

	void Awake(){
		DontDestroyOnLoad (this);
		InitializeShop();
	}

	public bool IsInitialized(){
		return m_StoreController != null && m_ExtensionProvider != null;
	}

	public void InitializeShop(){
		// Once initialization has succeeded, later calls return here, so the products are
		// registered only once.
		if (IsInitialized()) {
			return;
		}
		// 플랫폼 설정
		StandardPurchasingModule		module = StandardPurchasingModule.Instance();
		ConfigurationBuilder builder = ConfigurationBuilder.Instance( module );

		// 상품 정보 등록
		builder.AddProduct (m_productId_01, ProductType.Consumable, new IDs
        {
            { m_productId_01, GooglePlay.Name },
            { m_productId_01, AppleAppStore.Name }
        });
		builder.AddProduct (m_productId_02, ProductType.Consumable, new IDs
        {
			{ m_productId_02, GooglePlay.Name },
			{ m_productId_02, AppleAppStore.Name }
		});
		builder.AddProduct (m_productId_03, ProductType.Consumable, new IDs
        {
			{ m_productId_03, GooglePlay.Name },
			{ m_productId_03, AppleAppStore.Name }
		});
		builder.AddProduct (m_productId_04, ProductType.Consumable,  new IDs
        {
			{ m_productId_04, GooglePlay.Name },
			{ m_productId_04, AppleAppStore.Name }
		});
		builder.AddProduct (m_productId_05, ProductType.Consumable, new IDs
        {
			{ m_productId_05, GooglePlay.Name },
			{ m_productId_05, AppleAppStore.Name }
		});
		builder.AddProduct (m_productId_06, ProductType.Consumable, new IDs
        {
			{ m_productId_06, GooglePlay.Name },
			{ m_productId_06, AppleAppStore.Name }
		});

		// 상품 초기화
		UnityPurchasing.Initialize( this, builder );
	}

	void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions){
		m_StoreController = controller;
		m_ExtensionProvider = extensions;

		// The order of this list decides which pack each BuyItem index buys.
		m_List_Product = m_StoreController.products.all;
	}

	void IStoreListener.OnInitializeFailed(InitializationFailureReason error){
	}

	PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e){
		bool validPurchase = true;
		
		// Receipts are checked locally against the bundled Google Play and Apple tangle data and
		// the app identifier.
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
		
		try
		{
			// Only IAPSecurityException is caught; any other exception thrown by Validate leaves
			// ProcessPurchase.
			var result = validator.Validate(e.purchasedProduct.receipt);
			
			// Report each validated receipt as an analytics transaction
			foreach (IPurchaseReceipt productReceipt in result)
				Analytics.Transaction(productReceipt.productID,
				                      e.purchasedProduct.metadata.localizedPrice,
				                      e.purchasedProduct.metadata.isoCurrencyCode,
				                      productReceipt.transactionID,
				                      null);
		}
		
		catch (IAPSecurityException)
		{
			
			// An invalid receipt grants nothing, yet the purchase is still returned as Complete
			// below.
			validPurchase = false;
		}
		
		if (validPurchase) { // purchase is valid: respond as usual
			// Ordinal comparison maps each product id to its ticket amount, from 30 for the first
			// pack to 1250 for the sixth. An unrecognised id credits nothing but still logs
			// success.
			if (String.Equals (e.purchasedProduct.definition.id, m_productId_01, System.StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", e.purchasedProduct.definition.id));
				MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket(30, true);
			}
			else if (String.Equals (e.purchasedProduct.definition.id, m_productId_02, System.StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", e.purchasedProduct.definition.id));
				MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket(50, true);
			}
			else if (String.Equals (e.purchasedProduct.definition.id, m_productId_03, System.StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", e.purchasedProduct.definition.id));
				MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket(110, true);
			}
			else if (String.Equals (e.purchasedProduct.definition.id, m_productId_04, System.StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", e.purchasedProduct.definition.id));
				MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket(345, true);
			}
			else if (String.Equals (e.purchasedProduct.definition.id, m_productId_05, System.StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", e.purchasedProduct.definition.id));
				MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket(600, true);
			}
			else if (String.Equals (e.purchasedProduct.definition.id, m_productId_06, System.StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", e.purchasedProduct.definition.id));
				MonoSingleton<WorldManager>.instance.m_Player.SetGoldTicket(1250, true);
			}

			Debug.Log("구매 성공");
		}
		// Complete tells the store the purchase is finished so it is not delivered again; it is
		// returned for both valid and invalid receipts.
		return PurchaseProcessingResult.Complete;
	}

	void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p){
		Debug.Log("상품 구매 실패");
	}

	public void BuyItem(int num)
	{
		if (IsInitialized ()) {
			// num indexes the store's product list, not the id constants; an index outside the
			// list throws IndexOutOfRangeException.
			Product item = m_List_Product[num];
			if (item != null && item.availableToPurchase) {
				Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", item.definition.id));
				// The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
				m_StoreController.InitiatePurchase (item);
			} else {
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else {
			Debug.Log ("BuyProductID FAIL. Not initialized.");
		}
	}
	public void RestorePurchases(){
		if (!IsInitialized()) {
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
			return;
		}
		// Restoring is only attempted on iOS and macOS players; other platforms just log a
		// message.
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
		    Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log ("RestorePurchases started ...");
			IAppleExtensions apple = m_ExtensionProvider.GetExtension<IAppleExtensions> ();
			// The callback only logs; restored purchases come back through ProcessPurchase.
			apple.RestoreTransactions ((result) => {
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} else {
			Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
}
