/*
 * Builds small slices of the game by hand and checks one system each: a resource spawner running
 * dry, a world item picked up, a placed box saved to JSON and rebuilt after a scene reload, and
 * the display manager's rule of one view per side. Most tests use a GameManager on an inactive
 * object and call the Init methods and Engine.Step themselves.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WorldGameTests : EngineTest
    {
        // A view kept to one side of the screen, as the game's panels are.
        private class SideView : UIView
        {
            public bool Right;

            /// <summary>
            /// Right must be set before Init, which turns it into the single-view flag of that side
            /// and makes the view hideable.
            /// </summary>
            public override void Init(GameManager gameManager)
            {
                base.Init(gameManager);
                Hideable = true;
                RightSideSingle = Right;
                LeftSideSingle = !Right;
            }
        }

        /// <summary>
        /// Returns a GameManager whose object is inactive; each caller attaches and initialises
        /// only the components it needs against it.
        /// </summary>
        private static GameManager NewGameManager()
        {
            var gameManagerObject = new GameObject("GameManager");
            var gameManager = gameManagerObject.AddComponent<GameManager>();
            // The services that its Start brings up are not needed here.
            gameManagerObject.SetActive(false);
            return gameManager;
        }

        [Fact]
        public void MiningASpawnerGivesItsResourceUntilItIsEmptyAndGone()
        {
            var gameManager = NewGameManager();
            var rock = new GameObject("Rock");
            var spawner = rock.AddComponent<CraftResourceSpawner>();
            spawner.ResourceType = CraftResourceType.Stone;
            // With 5 stone and a fixed 2 per hit, three hits yield 2, 2 and the 1 left. A fourth
            // hit on the empty spawner returns null. SelfDestroyWhenEmpty also removes it from the
            // pool and destroys the rock, which shows as false after one engine step.
            spawner.Amount = 5;
            spawner.MinMinedAmount = 2;
            spawner.MaxMinedAmount = 2;
            spawner.SelfDestroyWhenEmpty = true;
            spawner.InitGM(gameManager);
            // Registered in the pool so the test can see it taken out once it is empty.
            WorldObjectsPool.AddResourceSpawner(spawner);

            var mined = new List<int>();
            for (var hit = 0; hit < 3; hit++)
            {
                var resource = spawner.MineResource(gameManager, 1f);
                Assert.Equal("Stone", resource.Item.Name);
                mined.Add(resource.Amount);
            }
            Assert.Equal(new[] { 2, 2, 1 }, mined);
            Assert.Equal(0, spawner.Amount);
            Assert.Null(spawner.MineResource(gameManager, 1f));
            Assert.False(WorldObjectsPool.ResourceSpawnersPool.ContainsKey(spawner.GlobalId));
            Engine.Step();
            Assert.False(rock);
        }

        [Fact]
        public void WorldItemNearThePlayerIsPickedUpIntoTheInventory()
        {
            var gameManager = NewGameManager();
            var playerObject = new GameObject("Player");
            var player = playerObject.AddComponent<PlayerViewController>();
            player.RainObject = new GameObject("Rain");
            player.Inventory = new Inventory();
            player.Inventory.Init(player);
            gameManager.Player = player;
            var creator = gameManager.gameObject.AddComponent<WorldObjectsCreator>();
            creator.Init(gameManager);

            var woodObject = new GameObject("Wood");
            // The wood lies 3 m from the player, who is at the origin; after one step it has
            // become the player's nearby item.
            woodObject.transform.position = new Vector3(3, 0, 0);
            var wood = woodObject.AddComponent<WorldItem>();
            wood.ItemType = "Wood";
            wood.Amount = 3;
            wood.Init(gameManager);
            Engine.Step();
            Assert.Same(wood, player._nearWorldItem);

            // Get yields the holder for the 3 wood, which the inventory accepts; removing the
            // world item through the creator destroys its object by the next step.
            var item = player._nearWorldItem.Get();
            Assert.True(player.Inventory.Add(item));
            creator.RemoveWorldItem(player._nearWorldItem);
            Engine.Step();
            Assert.False(woodObject);
            Assert.Equal(3, player.Inventory.GetAmountResource(typeof(WoodResource)));
        }

        [Fact]
        public void PlacedGroundItemIsSavedAndRestoredWithItsContents()
        {
            // The box is placed into a freshly loaded SmallIsland, and reloading the scene later
            // clears it, so any box found afterwards comes from the save.
            Application.LoadLevel("SmallIsland");
            Engine.Step();
            var placed = new GameObject("GroundPlacedItemsController").AddComponent<GroundPlacedItemsController>();
            var boxItem = FactoryManager.ItemBaseFactory.GetItem("Inventory Box");
            var box = Object.Instantiate(Resources.Load<GameObject>(boxItem.GroundPlacementPrefab));
            box.transform.position = new Vector3(10, 2, 20);
            box.transform.rotation = Quaternion.Euler(0, 90, 0);
            // The contents are an 8-slot inventory holding 7 wood, set as the box's only inventory
            // list before the controller records the placement.
            var contents = new InventoryBase { MaxSlotsAmount = 8 };
            contents.Init(null);
            contents.Add(FactoryManager.ItemHolderFactory.GetItem("Wood", 7));
            box.GetComponent<InventoryBox>().SetInventoryList(new List<InventoryBase> { contents });
            placed.ItemPlaced(boxItem, box);

            fastJSON.JSON.Instance.Parameters.EnableAnonymousTypes = true;
            // The ground items go through the same PlayerSaveItemModel JSON round trip that a full
            // save uses.
            var save = fastJSON.JSON.Instance.ToJSON(new PlayerSaveItemModel { GroundItems = placed.GetItemsToSerialize() });
            Application.LoadLevel("SmallIsland");
            Engine.Step();
            Assert.Null(Object.FindObjectOfType<InventoryBox>());

            var restoredPlaced = new GameObject("GroundPlacedItemsController").AddComponent<GroundPlacedItemsController>();
            // Restoring places the box at the saved position with a 90-degree yaw and 7 wood
            // inside, and the new controller then tracks exactly one item.
            restoredPlaced.PlaceSavedItems(PlayerSaveItemModel.ParseJsonStringToSaveItemModel(save).GroundItems, null);
            var restored = Object.FindObjectOfType<InventoryBox>();
            Assert.Equal(new Vector3(10, 2, 20), restored.transform.position);
            Assert.InRange(restored.transform.rotation.eulerAngles.y, 89.9f, 90.1f);
            Assert.Equal(7, restored.GetInventory().GetAmountResource(typeof(WoodResource)));
            Assert.Single(restoredPlaced.GetItemsToSerialize());
        }

        [Fact]
        public void OnlyOneViewShowsOnEachSideOfTheScreen()
        {
            var gameManager = NewGameManager();
            new GameObject("UI Root").AddComponent<UIRoot>();
            var display = gameManager.gameObject.AddComponent<DisplayManager>();
            display.Init(gameManager);
            typeof(GameManager).GetProperty("DisplayManager").SetValue(gameManager, display);

            // Shows a view from a throwaway prefab, makes the view's own object its Root, runs
            // Init so the side flags take effect, and leaves it hidden.
            SideView Open(bool right)
            {
                var prefab = new GameObject(right ? "RightView" : "LeftView");
                var prefabView = prefab.AddComponent<SideView>();
                prefabView.Right = right;
                var view = (SideView)display.ShowView(prefab);
                view.Root = view.gameObject;
                view.Init(gameManager);
                view.Hide();
                return view;
            }

            // Two right-side views and one left-side view: while craft shows, box on the same side
            // is refused and stays hidden, but the left-side equipment still opens. Once craft
            // hides, box may show.
            var craft = Open(true);
            var box = Open(true);
            var equipment = Open(false);

            Assert.True(craft.Show());
            Assert.False(box.Show());
            Assert.False(box.IsShowing);
            Assert.True(equipment.Show());
            craft.Hide();
            Assert.True(box.Show());
            Assert.True(box.IsShowing);
        }
    }
}
