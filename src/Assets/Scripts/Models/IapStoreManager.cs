/*
 * Registers the caps packs and the other products with Unity IAP, then grants each delivered
 * purchase whose receipt passes the check. Init builds the configuration and starts
 * initialization. OnInitialized stores the controller in the static StoreController, and
 * BuyProductId will not start a purchase until it is set. ProcessPurchase checks the receipt, adds
 * caps for a caps pack, flags the starter pack, broadcasts OnMarketPurchase and then runs the
 * pending callback. Only one callback is pending at a time: each BuyProductId replaces it, and a
 * failure clears it.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Models
{
	/// <summary>
	/// Sells the game's real-money products through Unity IAP. A delivered purchase is granted only
	/// when its Google Play receipt passes GooglePlayPurchaseGuard.
	/// </summary>
	public class IapStoreManager : MonoBehaviour, IStoreListener
	{
		// The game's Google Play licence key is not part of the code, so no receipt can pass the check.
		private const string GooglePlayPublicKey = "";

		/// <summary>
		/// Static, so every instance shares it; it stays null until OnInitialized runs.
		/// </summary>
		public static IStoreController StoreController;

		/// <summary>
		/// Registered next to the caps packs but never looked up in _caps, so none of these adds
		/// caps here; "starter_pack" is the one non-consumable.
		/// </summary>
		private static readonly string[] OtherProducts = { "help_0", "help_1", "sacrifice_innos", "starter_pack" };

		/// <summary>
		/// Keys are the product ids registered as consumables in Init; ProcessPurchase looks a
		/// delivered id up here and adds that entry's RewardAmount to the caps.
		/// </summary>
		private readonly Dictionary<string, IapGoodItem> _caps = new Dictionary<string, IapGoodItem>
		{
			{ "buy_0", new IapGoodItem("Caps", 300, 0, "buy_0", "buy_0") },
			{ "buy_1", new IapGoodItem("Caps", 1000, 0, "buy_1", "buy_1") },
			{ "buy_2", new IapGoodItem("Caps", 2000, 0, "buy_2", "buy_2") },
			{ "buy_3", new IapGoodItem("Caps", 5000, 0, "buy_3", "buy_3") },
			{ "buy_4", new IapGoodItem("Caps", 12000, 0, "buy_4", "buy_4") },
			{ "buy_5", new IapGoodItem("Caps", 16000, 0, "buy_5", "buy_5") },
			{ "buy_6", new IapGoodItem("Caps", 100000, 0, "buy_6", "buy_6") }
		};

		private GameManager _gameManager;
		/// <summary>
		/// Set by the latest BuyProductId and cleared after it runs or when a purchase fails, so it
		/// runs at most once.
		/// </summary>
		private Action _onPurchased;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (var productId in _caps.Keys)
			{
				builder.AddProduct(productId, ProductType.Consumable);
			}
			foreach (var productId in OtherProducts)
			{
				// A non-consumable stays owned in the store, while the consumables can be bought
				// again and again.
				builder.AddProduct(productId, productId == "starter_pack" ? ProductType.NonConsumable : ProductType.Consumable);
			}
			// Initialization is asynchronous; the result comes back through OnInitialized or
			// OnInitializeFailed on this object.
			UnityPurchasing.Initialize(this, builder);
		}

		/// <summary>
		/// Starts a purchase; onPurchased runs once it is granted.
		/// </summary>
		public void BuyProductId(string productId, Action onPurchased)
		{
			// Before initialization has finished, the call only logs a warning, and onPurchased is
			// dropped without running.
			if (StoreController == null)
			{
				Debug.LogWarning("The store is not initialized");
				return;
			}
			// Stored before the purchase starts so that ProcessPurchase can find it; any earlier
			// pending callback is replaced.
			_onPurchased = onPurchased;
			StoreController.InitiatePurchase(productId);
		}

		public void AddCaps(int amount)
		{
			// Read, add, write: a stored 500 plus a reward of 1000 writes 1500.
			PlayerCaps.WriteCaps(PlayerCaps.GetCaps() + amount);
			// Skipped when Init has not run or nothing listens for caps changes.
			if (_gameManager != null && _gameManager.OnChangeCapsAction != null)
			{
				_gameManager.OnChangeCapsAction();
			}
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			StoreController = controller;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.LogWarning("The store failed to initialize: " + error);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			var productId = e.purchasedProduct.definition.id;
			// A refused receipt grants nothing, but the method still returns Complete, the same
			// result as a granted purchase.
			if (!IsReceiptValid(e.purchasedProduct.receipt))
			{
				Debug.LogWarning("Purchase refused, the receipt is not valid: " + productId);
				return PurchaseProcessingResult.Complete;
			}
			IapGoodItem good;
			// Only caps packs are in _caps; other products skip straight past this step.
			if (_caps.TryGetValue(productId, out good))
			{
				AddCaps(good.RewardAmount);
			}
			if (productId == "starter_pack")
			{
				PlayerPrefs.SetInt("starter_pack", 1);
			}
			// Every root transform gets the message, and BroadcastMessage passes it down through
			// that root's children; DontRequireReceiver lets objects without a handler ignore it.
			foreach (var root in FindObjectsOfType<Transform>())
			{
				if (root.parent == null)
				{
					root.BroadcastMessage("OnMarketPurchase", productId, SendMessageOptions.DontRequireReceiver);
				}
			}
			if (_onPurchased != null)
			{
				// The field is cleared after the call so that the same callback cannot run for a
				// later purchase.
				_onPurchased();
				_onPurchased = null;
			}
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			// Dropped so that a later delivery does not run the callback of this failed purchase.
			_onPurchased = null;
			Debug.LogWarning("Purchase failed: " + product.definition.id + ", " + reason);
		}

		// A Google Play receipt carries the purchase JSON and its signature in its payload.
		private static bool IsReceiptValid(string receipt)
		{
			// A missing or unparsable level returns false before any signature is checked.
			var parsed = fastJSON.JSON.Instance.Parse(receipt) as Dictionary<string, object>;
			if (parsed == null || !parsed.ContainsKey("Payload"))
			{
				return false;
			}
			var payload = fastJSON.JSON.Instance.Parse(parsed["Payload"] as string) as Dictionary<string, object>;
			if (payload == null || !payload.ContainsKey("json") || !payload.ContainsKey("signature"))
			{
				return false;
			}
			return GooglePlayPurchaseGuard.Verify(payload["json"] as string, payload["signature"] as string, GooglePlayPublicKey);
		}
	}
}
