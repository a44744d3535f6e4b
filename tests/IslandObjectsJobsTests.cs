/*
 * Each test starts a game through NewGame, walks the player up the camp path with timed sprints,
 * picks up the supplies lying there, puts one down from quick slot 1 and opens it with Use. The
 * checks then read both the screen's labels and the placed objects' own inventories. The helpers
 * only build lists of typed lines for HostTest's Run, so the order of walking, picking up and
 * putting down decides which item sits in which bag slot. The save and travel tests also set the
 * PlayerPrefs save id before NewGame, and the travel test clears the server's save table first.
 */
using System;
using System.Linq;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Multiplayer.JsonMessages;
using MySql.Data.MySqlClient;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // The island's objects from a new game, as a player goes: the camp's supplies beside the path ahead
    // (host/Scenes/Island/8-Camp), put down from a quick slot and used with the HUD's Use button.
    public class IslandObjectsJobsTests : HostTest
    {
        // A new game, past the first run's inventory hint (it opens the bag 15 s in), with the bag closed.
        private void NewGame()
        {
            // The 16 s wait outlasts the 15 s hint, so the bag has already opened by the check
            // below; with a shorter wait it could open later, in the middle of the test's own
            // steps.
            Run("click NewGameButton", "click YesButton", "wait 16");
            // Close the bag only if it shows, because InventoryButton toggles it (PutDown relies
            // on that); clicking it here without the check would open a closed bag.
            if (Player.InventoryPanel.IsShowing)
            {
                Run("click InventoryButton");
            }
        }

        // Runs ahead along the camp path: 8 m a second, plus the frames of the press and the release.
        private static string[] Walk(float seconds) =>
            new[] { "press SprintButton", "wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture), "release SprintButton" };

        /// <summary>
        /// Unlike the other file's Use, this one has no wait after the release; steps that need the
        /// opened panel drawn add "wait 0.1" themselves.
        /// </summary>
        private static readonly string[] Use = { "press UseButton", "release UseButton" };

        /// <summary>
        /// Each pickup is one click and a 0.2 s wait, so PickUp(3) gives six lines; what gets
        /// picked up depends on where the preceding Walk left the player.
        /// </summary>
        private string[] PickUp(int times) =>
            Enumerable.Range(0, times).SelectMany(_ => new[] { "click GetItemFromGroundButton", "wait 0.2" }).ToArray();

        // Puts the object held in the bag's slot down 2 m ahead, from quick slot 1.
        private static string[] PutDown(int slot) =>
            new[] { "click InventoryButton", "drag InventoryPanel/Root/Slots/Slot_" + slot + " QuickSlot1", "click InventoryButton", "click QuickSlot1", "wait 1.2", "click AttackButton", "wait 1" };

        /// <summary>
        /// Reads the amount of resource type T as the inventory reports it, whatever slots it lies
        /// in, e.g. Amount&lt;Meat&gt;(Player.Inventory).
        /// </summary>
        private static int Amount<T>(InventoryBase inventory) => inventory.GetAmountResource(typeof(T));

        [Fact]
        public void FurnaceAndOilLampBurnTheirFuelAndCookMeat()
        {
            NewGame();
            // One second of sprint, about 8 m, reaches the furnace supplies.
            Run(Walk(1));
            Run(PickUp(5));
            // Skip(2) passes the two slots the new game fills; the later PutDown(2), PutDown(3)
            // and drags from Slot_4, Slot_5 and Slot_6 rely on exactly this order.
            Assert.Equal(new[] { "Furnace", "Oil Lamp", "Wood", "Meat", "Jir" }, Player.Inventory.Slots.Skip(2).Take(5).Select(s => s.Item.Name));

            Run(PutDown(2));
            Run(Use);
            // Wood goes into the furnace's first slot and meat into its second, one piece fewer
            // after MinusButton, so some meat stays in bag slot 5 for the lamp.
            Run("drag InventoryPanel/Root/Slots/Slot_4 FurnacePanel/Root/Slots/Slot_0", "click OkButton",
                "drag InventoryPanel/Root/Slots/Slot_5 FurnacePanel/Root/Slots/Slot_1", "click MinusButton", "click OkButton", "click StartButton");
            Run(Use);
            // A short step of about 2.4 m, so the lamp is put down away from the furnace's spot.
            Run(Walk(0.3f));
            Run(PutDown(3));
            Run(Use);
            // Jir from slot 6 fuels the lamp and the meat left in slot 5 goes in to cook; 31 s
            // gives both fires time to finish.
            var screen = Run("drag InventoryPanel/Root/Slots/Slot_6 OilLampPanel/Root/Slots/Slot_0", "click OkButton",
                "drag InventoryPanel/Root/Slots/Slot_5 OilLampPanel/Root/Slots/Slot_1", "click StartButton", "wait 31");

            // The lamp's panel is still open after the wait, which is why its output slot shows on
            // screen.
            Assert.Contains("Root/Title: Oil lamp", screen);
            Assert.Contains("OutputSlot_0/Name: Grilled meat", screen);
            var furnace = Object.FindObjectOfType<FurnaceInteractive>();
            var lamp = Object.FindObjectOfType<OilLampInteractive>();
            Assert.Equal(1, Amount<MeatGrilled>(furnace.DestinationInventory));
            Assert.Equal(0, Amount<Meat>(furnace.SourceInventory));
            // Part of the wood burns during the 31 s, so only a range of what is left is checked.
            Assert.InRange(Amount<WoodResource>(furnace.SourceInventory), 1, 3);
            Assert.Equal(1, Amount<MeatGrilled>(lamp.DestinationInventory));
            Assert.Equal(0, Amount<Meat>(lamp.SourceInventory));
            Assert.True(lamp.IsBurning);
            // No meat left in the bag: the minus step split all of it between the furnace and the
            // lamp.
            Assert.Equal(0, Amount<Meat>(Player.Inventory));
        }

        [Fact]
        public void WellFillsTheEmptyBottleAndGivesADrink()
        {
            NewGame();
            // Clicking quick slot 2 drinks the starting bottle, which leaves the empty bottle in
            // bag slot 0.
            Run("click InventoryButton", "drag InventoryPanel/Root/Slots/Slot_0 QuickSlot2", "click InventoryButton", "click QuickSlot2");
            Assert.Equal("Empty Bottled Water", Player.Inventory.Slots[0].Item.Name);
            Run(Walk(2));
            Run(PickUp(1));
            Run(PutDown(2));
            // Thirst starts at 50 so that the drink shows as a rise to 100.
            Player.Thirst = 50;

            Run(Use);
            var screen = Run("drag InventoryPanel/Root/Slots/Slot_0 WellPanel/Root/Slots/Slot_0", "click FillButton", "click DrinkButton");
            Assert.Contains("OutputSlot_0/Name: Bottled water", screen);
            Assert.DoesNotContain("Slot_0/Name: Empty bottle", screen);
            // The precision argument of 1 compares the values rounded to one decimal place.
            Assert.Equal(100f, Player.Thirst, 1);
            // Taking the filled bottle from the well's output back into bag slot 0.
            screen = Run("drag WellPanel/Root/OutputSlots/OutputSlot_0 InventoryPanel/Root/Slots/Slot_0");
            Assert.Contains("Slot_0/Name: Bottled water", screen);
        }

        [Fact]
        public void PigsPutInThePenGrowUp()
        {
            NewGame();
            // Three seconds of sprint, about 24 m, to the pen and the pig.
            Run(Walk(3));
            Run(PickUp(2));
            Run(PutDown(2));
            Run(Use);
            // The 20 s wait lets the pig age before its size and durability are checked.
            Run("click PlaceButton", "wait 20");

            var pig = Object.FindObjectOfType<Pig>();
            Assert.NotNull(pig);
            Assert.DoesNotContain(Player.Inventory.Slots, s => s != null && s.Item.Name == "Pig");
            var pen = Object.FindObjectOfType<FarmInteractive>();
            // The pig's item lives in the pen's inventory now, not in the player's bag.
            Assert.Same(pig.ItemModel, pen.Inventory.Slots[0]);
            Assert.InRange(pig.ItemModel.Item.CurrentDurability, 570, 590);
            Assert.True(pig.transform.localScale.x > 0.515f, "the pig grows as it ages");
            // The point uses y = 1 with the pig's x and z, so only its ground position is tested
            // against the pen's bounds.
            Assert.True(pen.GetComponent<Collider>().bounds.Contains(new Vector3(pig.transform.position.x, 1, pig.transform.position.z)), "the pig stays in its pen");
        }

        [Fact]
        public void FishingRodCatchesAFishAndTheTrapFillsWithFish()
        {
            NewGame();
            // About 47 m ahead, to the water's edge.
            Run(Walk(5.9f));
            Run(PickUp(3));
            // The rod from bag slot 3 is cast from quick slot 2; 9 s are left for the catch.
            Run("click InventoryButton", "drag InventoryPanel/Root/Slots/Slot_3 QuickSlot2", "click InventoryButton", "click QuickSlot2", "wait 1.2", "click AttackButton", "wait 9");
            Assert.Equal(1, Amount<Fish>(Player.Inventory));

            // A trap fills every 100 to 200 s; this one is quicker.
            Resources.Load<GameObject>("Prefabs/GroundItems/Fishtrap").GetComponent<InventoryFishTrap>().GetFishTime = new Vector2(4, 4);
            Run(PutDown(2));
            // With the fill time fixed at 4 s, a 9 s wait gives the trap two fish, as checked
            // below.
            Run("wait 9");
            Run(Use);
            Assert.Contains("Slot_0/Name: Fish", Run("wait 0.1"));
            Assert.Equal(2, Amount<Fish>(Object.FindObjectOfType<InventoryFishTrap>().GetInventory()));
            Run("click GetAllButton");
            // One fish from the rod plus the trap's two.
            Assert.Equal(3, Amount<Fish>(Player.Inventory));
            Assert.Equal(0, Amount<Fish>(Object.FindObjectOfType<InventoryFishTrap>().GetInventory()));
        }

        [Fact]
        public void ACarcassOpensAsALootBoxAndTakeAllEmptiesIt()
        {
            NewGame();
            // The kill is the combat job's; the carcass lies 3 m ahead, and the player looks down at it.
            var animal = Object.FindObjectsOfType<Animal>().First(a => a.GetType() == typeof(Animal));
            // A blow of 1000 kills the animal, which leaves its carcass.
            animal.Hit(1000);
            Player.transform.position = animal.transform.position + new Vector3(0, 1, -3);
            Player.MoveController.RotationY = -20;
            // The wait lets the carcass become a box before Use.
            Run("wait 2");

            var screen = Run(Use.Concat(new[] { "wait 0.1" }).ToArray());
            Assert.Contains("Root/BoxTitle: Box", screen);
            Assert.Contains("Slot_0/Name: Meat", screen);
            var box = animal.GetComponentInChildren<InventoryBox>();
            // The box's amounts are read before taking, to compare them with the bag afterwards.
            var meat = Amount<Meat>(box.GetInventory());
            var fat = Amount<Jir>(box.GetInventory());
            Assert.True(meat > 0 && fat > 0);

            screen = Run("click GetAllButton");
            Assert.Equal(meat, Amount<Meat>(Player.Inventory));
            Assert.Equal(fat, Amount<Jir>(Player.Inventory));
            Assert.All(box.GetInventory().Slots, s => Assert.Null(s));
            // The meat lands after the two slots the new game fills.
            Assert.Contains("Slot_2/Name: Meat", screen);
        }

        [Fact]
        public void ShopSellsForCapsTheAdPaysChestsGiveRewardsAndRealMoneyStaysUnpaid()
        {
            NewGame();
            // One ad pays 30 caps.
            var screen = Run("click OptionsButton", "click ShopButton", "wait 1.2", "click AdsButton");
            Assert.Contains("IngameShopPanel/CurrentBalance: 30", screen);
            // The item in ShopSlot#5 costs the whole 30 caps and adds a second bottle of water.
            screen = Run("click MainCategory", "click ShopSlot#5/BuyButton");
            Assert.Contains("IngameShopPanel/CurrentBalance: 0", screen);
            Assert.Equal(2, Amount<BottledWater>(Player.Inventory));
            // Real-money buys are declined, so the bag still holds two bottles.
            Run("click DollarsCategory", "click DollarsItem500/BuyButton", "click HelpButton0", "click CloseButton");
            Assert.Equal(2, Amount<BottledWater>(Player.Inventory));
            Assert.Contains("Purchase failed: buy_0, PaymentDeclined", Logged);
            Assert.Contains("Purchase failed: help_0, PaymentDeclined", Logged);

            Run("click ChestsButton", "click OpenChestButton");
            // 17 more ads pay 17 × 30 = 510 caps; the 500 cap chest leaves 10.
            Run(Enumerable.Repeat("click AdsButton", 17).Concat(new[] { "click CloseButton" }).ToArray());
            // The filled slots are counted before, to show the reward added at least one item.
            var before = Player.Inventory.Slots.Count(s => s != null);
            screen = Run("click OpenChestButton");
            Assert.Contains("Get/Label: Take the reward", screen);
            Assert.Equal(10, PlayerCaps.GetCaps());
            Assert.True(Player.Inventory.Slots.Count(s => s != null) > before);

            Run("click CancelButton", "click StarterPackButton", "click BuyButton");
            Assert.Contains("Purchase failed: starter_pack, PaymentDeclined", Logged);
            // With the payment declined, the starter pack's flag stays at 0.
            Assert.Equal(0, PlayerPrefs.GetInt("starter_pack", 0));
            Run("click CancelButton");
            // About 41 m on, to the shrine.
            Run(Walk(5.1f));
            Assert.Contains("SacrificeButton/Label: Make a sacrifice", Run(Use.Concat(new[] { "wait 0.1", "click SacrificeButton" }).ToArray()));
            Assert.Contains("Purchase failed: sacrifice_innos, PaymentDeclined", Logged);
            Assert.Equal(10, PlayerCaps.GetCaps());
        }

        [Fact]
        public void ASaveComesBackWholeFromTheServerAndFromTheCloud()
        {
            // Random.Range with ints excludes its upper bound, so the id lies in 3000001 to
            // 3999999, apart from the travel test's ids.
            PlayerPrefs.SetInt("PlayerSaveId", 3000000 + UnityEngine.Random.Range(1, 1000000));
            NewGame();
            var player = Player;
            var game = player.GameManager;
            player.Hunger = 42;
            player.Thirst = 33;
            // AssertWhole expects 7 wood after loading, not 57, with the Raft craft started below.
            player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("Wood", 57));
            player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("Rope", 10));
            player.Inventory.HatSlot = FactoryManager.ItemHolderFactory.GetItem("Cap", 1);
            player.MainHud.CraftPanel.AddItem(ItemBaseFactory.GetItem("Bed"));
            game.ConstructionManager.CreateFoundation(new JM_CreateFoundation { PosX = 8, PosZ = 8, Height = 2 });
            var furnace = Object.Instantiate(Resources.Load<GameObject>("Prefabs/GroundItems/Furnace"));
            furnace.transform.position = new Vector3(-3, 0, 6);
            // Registered as placed, as PutDown would, so the saved game carries the furnace at
            // (-3, 0, 6).
            game.GroundPlacedItemsController.ItemPlaced(ItemBaseFactory.GetItem("Furnace"), furnace);
            player.PetsManager.UnlockPet(game);
            PlayerPrefs.SetInt("AmountDaysOnIslands", 3);
            PlayerPrefs.SetInt("AmountFelledTrees", 12);
            // The craft is still running when the game is saved, so the loaded game must resume
            // it.
            player.MainHud.CraftController.Craft(ItemBaseFactory.GetItem("Raft"), 1);
            Assert.Contains("InfoLog/Text: Game saved", Run("click OptionsButton", "click SaveButton"));
            Run("click OptionsButton", "click SaveCloudButton");

            // Each load follows a new game, which wipes the device's progress and counters.
            string[] wipe = { "click OptionsButton", "click ExitButton", "wait 1", "click NewGameButton", "click YesButton", "wait 6", "click OptionsButton", "click ExitButton", "wait 1" };
            Run(wipe);
            // The counter being back at 0 shows that the wipe took effect before the load.
            Assert.Equal(0, PlayerPrefs.GetInt("AmountDaysOnIslands", 0));
            Run("click OptionsButton", "wait 0.1", "click OtherCatButton", "click LoadFromServerButton", "wait 6");
            AssertWhole(player);
            Run(wipe);
            Run("click FromCloudButton", "wait 6");
            AssertWhole(player);
        }

        private static void AssertWhole(PlayerViewController saved)
        {
            var loaded = Player;
            // The loaded player must be a new object, so every value checked comes from the save.
            Assert.NotSame(saved, loaded);
            // Hunger and thirst drop a little during the steps after they were set, hence the
            // half-point ranges.
            Assert.InRange(loaded.Hunger, 41.5f, 42f);
            Assert.InRange(loaded.Thirst, 32.5f, 33f);
            Assert.Equal(7, Amount<WoodResource>(loaded.Inventory));
            Assert.Equal("Cap", loaded.Inventory.HatSlot.Item.Name);
            Assert.Contains(loaded.MainHud.CraftPanel.GetComponentsInChildren<Assets.Scripts.UI.Craft.CraftSlotController>(true), s => s.NameLabel.text == "Bed");
            // The loaded game must hold only the (8, 8) foundation.
            var square = Assert.Single(loaded.GameManager.ConstructionManager.ConstructionSquares);
            Assert.Equal((8, 8), (square.PosX, square.PosZ));
            Assert.Single(Object.FindObjectsOfType<ConstructionFoundationController>());
            Assert.Equal(new Vector3(-3, 0, 6), Object.FindObjectOfType<FurnaceInteractive>().transform.position);
            Assert.True(loaded.PetsManager.PetUnlocked);
            Assert.Equal(3, PlayerPrefs.GetInt("AmountDaysOnIslands"));
            Assert.Equal(12, PlayerPrefs.GetInt("AmountFelledTrees"));
            Assert.Equal("Raft", loaded.CurrentCraftItem);
            Assert.True(loaded.MainHud.CraftController.CraftingProgressItem.enabled);
        }

        [Fact]
        public void BoatPortalAndRaftTravelAndTheRaftVisitsAnotherPlayersIsland()
        {
            // A delete with no where clause empties the whole table, so the only other island the
            // raft can find is the one saved below.
            using (var db = new MySqlConnection(Environment.GetEnvironmentVariable("GAME_DB_CONNECTION")))
            {
                db.Open();
                new MySqlCommand("delete from game_saves", db).ExecuteNonQuery();
            }
            // Another player's island, saved to the server under its own id, with a furnace and, off to the left, a raft home.
            PlayerPrefs.SetInt("PlayerSaveId", 4000001);
            NewGame();
            // The furnace and the raft home are placed where the visit checks them afterwards.
            foreach (var (name, at) in new[] { ("Furnace", new Vector3(8, 0, 9)), ("Raft", new Vector3(-4, 0, 5)) })
            {
                var placed = Object.Instantiate(Resources.Load<GameObject>("Prefabs/GroundItems/" + name));
                placed.transform.position = at;
                Player.GameManager.GroundPlacedItemsController.ItemPlaced(ItemBaseFactory.GetItem(name), placed);
            }
            PlayerPrefs.SetInt("AmountDaysOnIslands", 3);
            Run("click OptionsButton", "click SaveButton", "click OptionsButton", "click ExitButton", "wait 1");

            PlayerPrefs.SetInt("PlayerSaveId", 4000002);
            NewGame();
            Run(Walk(3.7f));
            Run(PickUp(1));
            Run(Use.Concat(new[] { "click TravelButton", "wait 6" }).ToArray());
            // The boat lands within 0.1 m of (-45, 1, -10).
            Assert.True(Vector3.Distance(new Vector3(-45, 1, -10), Player.transform.position) < 0.1f);
            Assert.Equal(0, Amount<CoffeePack>(Player.Inventory));

            Run("click OptionsButton", "click RespawnButton");
            Run(Walk(4.6f));
            Run(PickUp(1));
            Run(Use.Concat(new[] { "click TravelButton", "wait 6" }).ToArray());
            // The portal sets PortalOpened and brings the player to (20, 1, -40).
            Assert.True(Vector3.Distance(new Vector3(20, 1, -40), Player.transform.position) < 0.1f);
            Assert.Equal(1, PlayerPrefs.GetInt("PortalOpened"));

            Run("click OptionsButton", "click RespawnButton");
            Run(Walk(5.9f));
            Run(PickUp(3));
            // The raft's slot is looked up by its name rather than given as a fixed number.
            Run(PutDown(Player.Inventory.Slots.FindIndex(s => s != null && s.Item.Name == "Raft")));
            Run(Use.Concat(new[] { "click TravelButton", "wait 6" }).ToArray());
            Assert.Equal(1, PlayerPrefs.GetInt("AnotherPlayerIslands"));
            Assert.True(Vector3.Distance(new Vector3(5, 1, 5), Player.transform.position) < 0.1f);
            // Arriving at (5, 1, 5), the furnace at (8, 0, 9) shows it is the island that player
            // 4000001 saved.
            Assert.Equal(new Vector3(8, 0, 9), Object.FindObjectOfType<FurnaceInteractive>().transform.position);
            Assert.Equal(1, PlayerPrefs.GetInt("AmountRobbedIslands"));

            // The two swipes turn the view toward the raft before Use and Travel take the player
            // home.
            Run(new[] { "swipe 772 360 700 360 0", "wait 2", "swipe 300 300 300 400 1.2" }.Concat(Use).Concat(new[] { "click TravelButton", "wait 6" }).ToArray());
            // Back home: the visit flag is cleared, the other island's furnace is gone and the
            // raft is still there.
            Assert.Equal(0, PlayerPrefs.GetInt("AnotherPlayerIslands"));
            Assert.Equal(48f, Player.transform.position.z, 0);
            Assert.Null(Object.FindObjectOfType<FurnaceInteractive>());
            Assert.NotNull(Object.FindObjectOfType<RaftInteractive>());
        }
    }
}
