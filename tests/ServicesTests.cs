/*
 * Exercises the in-app purchase path through IapStoreManager. A purchase the billing refuses, and
 * one delivered with a receipt the guard rejects, must neither run the grant callback nor set a
 * PlayerPrefs key, raise caps or deliver an OnMarketPurchase message to a scene object.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    // The outside services as the game uses them: billing, the cloud save and the multiplayer messages.
    public class ServicesTests : EngineTest
    {
        /// <summary>
        /// Records the product id from each OnMarketPurchase message it receives, so a test can
        /// check whether any purchase was announced to scene objects.
        /// </summary>
        private class PurchaseListener : MonoBehaviour
        {
            public readonly List<string> Purchases = new List<string>();

            private void OnMarketPurchase(string productId) => Purchases.Add(productId);
        }

        /// <summary>
        /// Creates the listener first, then a store initialised with null; the listener is returned
        /// through the out parameter.
        /// </summary>
        private static IapStoreManager NewStore(out PurchaseListener listener)
        {
            listener = new GameObject("Listener").AddComponent<PurchaseListener>();
            var store = new GameObject("Store").AddComponent<IapStoreManager>();
            store.Init(null);
            return store;
        }

        [Fact]
        public void APurchaseTheBillingRefusesGivesNothing()
        {
            var store = NewStore(out var listener);
            var granted = false;

            store.BuyProductId("starter_pack", () => granted = true);

            Assert.False(granted);
            Assert.False(PlayerPrefs.HasKey("starter_pack"));
            Assert.Empty(listener.Purchases);
        }

        [Fact]
        public void ADeliveredPurchaseWithAReceiptTheGuardRefusesGivesNothing()
        {
            var store = NewStore(out var listener);
            var granted = false;
            // The receipt nests the order JSON and a signature inside a payload, then wraps that
            // in Store, TransactionID and Payload fields; the guard refuses the signature, so
            // buying buy_6 grants nothing and caps stay at 0.
            var payload = fastJSON.JSON.Instance.ToJSON(new Dictionary<string, object>
            {
                { "json", "{\"orderId\":\"GPA.1\",\"productId\":\"buy_6\",\"purchaseState\":0}" },
                { "signature", "c2lnbmVkIGJ5IG5vYm9keQ==" }
            });
            TestStore.DeliverNextPurchase("buy_6", fastJSON.JSON.Instance.ToJSON(new Dictionary<string, object>
            {
                { "Store", "GooglePlay" }, { "TransactionID", "GPA.1" }, { "Payload", payload }
            }));

            store.BuyProductId("buy_6", () => granted = true);

            Assert.False(granted);
            Assert.Equal(0, PlayerCaps.GetCaps());
            Assert.Empty(listener.Purchases);
        }
    }
}
