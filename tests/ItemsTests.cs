/*
 * Tests item, balance and prefs logic directly on model objects on the engine test base, without
 * the menu. An Inventory is given slots with AddSlots and filled through ItemHolderFactory.
 * PlayerCaps and PlayerPrefbsManager are checked against what PlayerPrefs holds after a reload. A
 * Character is created on a bare GameObject to test eating and drinking against its own inventory.
 */
using Assets.Scripts;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ItemsTests : EngineTest
    {

        [Fact]
        public void InventoryMergesStacksTakesFreeSlotsAndRefusesWhenFull()
        {
            var inventory = new Inventory();
            inventory.AddSlots(2);
            var changes = 0;
            inventory.OnChange += () => changes++;

            Assert.True(inventory.Add(ItemHolderFactory.GetItem("Wood", 5)));
            Assert.True(inventory.Add(ItemHolderFactory.GetItem("Wood", 3)));
            // 5 and then 3 wood merge into one stack of 8 in slot 0 and do not take the second
            // slot.
            Assert.Equal(8, inventory.Slots[0].Amount);
            Assert.Null(inventory.Slots[1]);

            Assert.True(inventory.Add(ItemHolderFactory.GetItem("Stone Hatchet", 1)));
            // With slot 0 holding wood and slot 1 the hatchet, a second hatchet and a first stone
            // have nowhere to go and are refused, but wood still merges, up to 10.
            Assert.False(inventory.Add(ItemHolderFactory.GetItem("Stone Hatchet", 1)));
            Assert.False(inventory.Add(ItemHolderFactory.GetItem("Stone", 1)));
            Assert.True(inventory.Add(ItemHolderFactory.GetItem("Wood", 2)));
            Assert.Equal(10, inventory.Slots[0].Amount);
            // The four successful adds raise OnChange once each, and the two refused ones raise it
            // not at all.
            Assert.Equal(4, changes);
            Assert.True(inventory.NeedsRefresh);

            var hatchet = inventory.GetItemHolder(typeof(StoneHatchetItem), 1);
            inventory.Remove(hatchet);
            // Removing the hatchet frees slot 1, so the stone that was refused before now fits
            // there.
            Assert.Null(inventory.Slots[1]);
            Assert.True(inventory.Add(ItemHolderFactory.GetItem("Stone", 1)));
            Assert.IsType<StoneResource>(inventory.Slots[1].Item);
        }

        [Fact]
        public void ResourcesCountAndAreUsedAcrossBagAndQuickSlots()
        {
            var inventory = new Inventory();
            inventory.AddSlots(12);
            inventory.Add(ItemHolderFactory.GetItem("Wood", 10));
            // This stack is set straight into quick slot 2 and does not go through Add.
            inventory.QuickSlots[2] = ItemHolderFactory.GetItem("Wood", 4);
            inventory.Add(ItemHolderFactory.GetItem("Wood Plank", 6));

            // A stack in a quick slot takes what is added as well.
            Assert.True(inventory.Add(ItemHolderFactory.GetItem("Wood", 1)));
            // 10 in the bag, 4 in the quick slot and the 1 just added make 15. Planks are counted
            // apart from wood, and asking for 7 of the 6 planks yields null.
            Assert.Equal(15, inventory.GetAmountResource(typeof(WoodResource)));
            Assert.Equal(6, inventory.GetAmountResource(typeof(WoodPlankItem)));
            Assert.Null(inventory.GetItemHolder(typeof(WoodPlankItem), 7));

            inventory.UseResource(typeof(WoodResource), 12);
            Assert.Equal(3, inventory.GetAmountResource(typeof(WoodResource)));
            // Using 12 of the 15 wood empties and clears the bag stack in slot 0 and takes the
            // rest from the quick slot, leaving 3; the planks are not touched.
            Assert.Null(inventory.Slots[0]);
            Assert.Equal(6, inventory.GetAmountResource(typeof(WoodPlankItem)));
        }

        [Fact]
        public void CapsWrittenEncryptedReadBackAfterRestart()
        {
            PlayerCaps.WriteCaps(1234);
            Engine.Step();
            // Reloading stands in for a restart, so the balance read next must come from storage.
            PlayerPrefs.Reload();

            Assert.DoesNotContain("1522756", PlayerPrefs.GetString("FinInfo"));
            Assert.Equal(1234, PlayerCaps.GetCaps());

            // A balance from before the encryption moves over.
            PlayerPrefs.DeleteKey("FinInfo");
            PlayerPrefs.SetInt("PlayerCaps", 70);
            Assert.Equal(70, PlayerCaps.GetCaps());
            PlayerPrefs.DeleteKey("PlayerCaps");
            // The balance is still 70 after the old key is gone, so the earlier read moved it into
            // the new storage.
            Assert.Equal(70, PlayerCaps.GetCaps());
        }

        [Fact]
        public void NewGameForgetsProgressButKeepsCapsAndSettings()
        {
            PlayerPrefs.SetString("Save01", "progress");
            PlayerPrefs.SetInt("AmountDaysOnIslands", 12);
            PlayerPrefbsManager.SetTrue("PortalOpened");
            PlayerPrefbsManager.SetFalse("SpawnNightHubterZombies");
            PlayerPrefs.SetString("Language", "Russian");
            PlayerCaps.WriteCaps(300);

            PlayerPrefbsManager.Clear();
            // Reloading after Clear shows that its changes reached storage.
            PlayerPrefs.Reload();

            Assert.False(PlayerPrefs.HasKey("Save01"));
            Assert.Equal(0, PlayerPrefs.GetInt("AmountDaysOnIslands"));
            Assert.False(PlayerPrefbsManager.IsTrue("PortalOpened"));
            // Clear sets FirstRun again. The zombie switch keeps its stored 0, because a removed
            // key read with a default of 1 would give 1.
            Assert.True(PlayerPrefbsManager.IsTrue("FirstRun"));
            Assert.Equal(0, PlayerPrefs.GetInt("SpawnNightHubterZombies", 1));
            Assert.Equal("Russian", PlayerPrefs.GetString("Language"));
            // The language and the caps balance outlive the clear.
            Assert.Equal(300, PlayerCaps.GetCaps());
        }

        [Fact]
        public void EatingAndDrinkingChangeTheStatsAndGiveBackTheEmptyBottle()
        {
            // Init runs before the inventory is assigned; the 12 slots then leave room for the
            // empty bottle.
            var player = new GameObject("Player").AddComponent<Character>();
            player.Init();
            player.Inventory = new Inventory();
            player.Inventory.AddSlots(12);
            player.Hunger = 50;
            player.Thirst = 90;
            var water = ItemHolderFactory.GetItem("Bottled Water", 2);

            Assert.True(player.UseConsumableItem(water));
            // Thirst goes from 90 to 100, one of the two bottles is used up and an empty bottle
            // lands in the inventory.
            Assert.Equal(100, player.Thirst);
            Assert.Equal(1, water.Amount);
            Assert.Equal(1, player.Inventory.GetAmountResource(typeof(Assets.Scripts.Models.Items.Food.EmptyBottleWater)));
            // Wood is not consumable: the call returns false and hunger stays at 50.
            Assert.False(player.UseConsumableItem(ItemHolderFactory.GetItem("Wood", 1)));
            Assert.Equal(50, player.Hunger);
        }
    }
}
