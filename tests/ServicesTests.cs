using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Construction;
using Assets.Scripts.Models.MapConstructions;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    // The outside services as the game uses them: billing, the cloud save and the multiplayer messages.
    public class ServicesTests : EngineTest
    {
        private class PurchaseListener : MonoBehaviour
        {
            public readonly List<string> Purchases = new List<string>();

            private void OnMarketPurchase(string productId) => Purchases.Add(productId);
        }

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

        // A game from its start, with the island's construction manager on its GameManager.
        private static GameManager StartGameWithConstructions()
        {
            new GameHost(TextWriter.Null).Start();
            var gameManager = Object.FindObjectOfType<GameManager>();
            var constructions = gameManager.gameObject.AddComponent<ConstructionManager>();
            constructions.Init(gameManager);
            typeof(GameManager).GetProperty("ConstructionManager").SetValue(gameManager, constructions);
            return gameManager;
        }

        // Lays a foundation as the player does: its view at the snapped point, its square, and the link of the two.
        private static ConstructionSquare Place(GameManager gameManager, ConstructionItem item, Vector3 point)
        {
            var foundation = Object.Instantiate(Resources.Load<GameObject>(item.ConstructionPrefab));
            foundation.transform.localPosition = ConstructionManager.GetConstrItemPos(item, point);
            var square = gameManager.ConstructionManager.PlaceFoundation(foundation.transform.localPosition, item);
            var controller = foundation.GetComponent<ConstructionFoundationController>();
            controller.Init(square, gameManager, item);
            gameManager.ConstructionManager.SqToContrLink[square] = controller;
            return square;
        }

        [Fact]
        public void ConstructionMessagesOfOneGameBuildTheSameSquaresInAnother()
        {
            var sender = StartGameWithConstructions();
            Place(sender, new StoneFoundation(), new Vector3(9.5f, 1.5f, 4.2f));
            var all = fastJSON.JSON.Instance.ToJSON(FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateConstructions", sender.ConstructionManager.ConstructionSquares));
            var placed = Place(sender, new WoodFoundation(), new Vector3(13, 2, 4));
            var one = fastJSON.JSON.Instance.ToJSON(FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateFoundation", placed));
            var sent = Object.FindObjectsOfType<ConstructionFoundationController>().Select(f => (f.name, f.transform.position)).ToArray();

            Engine.Reset();
            var receiver = StartGameWithConstructions();
            receiver.JsonMessagesManager.ReceiveMessage(all);
            receiver.JsonMessagesManager.ReceiveMessage(one);

            var squares = receiver.ConstructionManager.ConstructionSquares;
            Assert.Equal(new[] { (8, 4, 1.5f), (12, 4, 2f) }, squares.Select(s => (s.PosX, s.PosZ, s.Height)));
            Assert.Equal("Stone Foundation", squares[0].ItemName);
            Assert.Equal(sent, Object.FindObjectsOfType<ConstructionFoundationController>().Select(f => (f.name, f.transform.position)));
        }
    }
}
