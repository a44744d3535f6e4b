/*
 * Plays the island through HostTest's scripted Run commands (clicks, drags, presses, releases and
 * waits), starting each test with New Game and Yes. It then checks player stats, inventory,
 * equipment, crafting, the world clock, weather and saving, both on the Player object and in the
 * screen lines that Run returns. NewGameWithSupplies adds the pickup of the start supplies and
 * fixes the slot order that later slot numbers rely on. After a load, Player is a new object, so
 * tests read it again rather than keep the old reference.
 */
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Enemies;
using Assets.Scripts.Models.MultiplayerWorld;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // The island's survival jobs (14-18) played from a new game through the host, as a player goes.
    public class SurvivalJobsTests : HostTest
    {
        /// <summary>
        /// Renders an inventory as comma-separated "Name Amount" entries, with "-" for an empty
        /// slot, so a whole bag compares as one string; the expected strings list twelve slots.
        /// </summary>
        private static string Bag(InventoryBase inventory) =>
            string.Join(",", inventory.Slots.Select(s => s == null ? "-" : s.Item.Name + " " + s.Amount));

        // A new game, with the first-run inventory opened at 15 s and the supplies beside the start picked up.
        private PlayerViewController NewGameWithSupplies()
        {
            Run("click NewGameButton", "click YesButton", "wait 16");
            // Seven pickups, each followed by 0.2 s; the bag check afterwards pins the slot layout
            // (water 0, coffee 1, wood 2, stone 3, cap 4, toadstool 5, recipe 6, cloth 7) that the
            // later drags use.
            for (var i = 0; i < 7; i++)
            {
                Run("click GetItemFromGroundButton", "wait 0.2");
            }
            Assert.Equal("Bottled Water 1,CoffeePack 1,Wood 30,Stone 3,Cap 1,Toadstool 1,ZebraRugRecipe 1,Cloth 10,-,-,-,-", Bag(Player.Inventory));
            return Player;
        }

        [Fact]
        public void ASwimmerWhoJumpedIntoTheLakeStopsWhenTheStickIsLetGo()
        {
            // Sprinting from 6 s for 5.5 s and then jumping carries the player into the lake (z
            // between 55 and 75); once sprint is released, z must stay equal to one decimal over
            // two more seconds.
            Run("click NewGameButton", "click YesButton", "wait 6", "press SprintButton", "wait 5.5", "click JumpButton", "wait 1.6", "release SprintButton");
            var z = Player.transform.position.z;
            Assert.InRange(z, 55f, 75f);
            Run("wait 2");
            Assert.Equal(z, Player.transform.position.z, 1);
        }

        [Fact]
        public void StatsRunDownTheSleeperIsFrozenAndDeathLoadsTheLastSave()
        {
            Run("click NewGameButton", "click YesButton", "wait 6");
            var player = Player;
            // Over 10 s the stats fall by 0.6 hunger, 0.7 thirst and 0.5 energy, which is 0.06,
            // 0.07 and 0.05 per second, checked to one decimal; the HUD hunger fill equals hunger
            // divided by 100.
            var (hunger, thirst, energy) = (player.Hunger, player.Thirst, player.Energy);
            Run("wait 10");
            Assert.Equal(hunger - 0.6f, player.Hunger, 1);
            Assert.Equal(thirst - 0.7f, player.Thirst, 1);
            Assert.Equal(energy - 0.5f, player.Energy, 1);
            Assert.Equal(player.Hunger / 100, player.MainHud.HungerStateSprite.fillAmount, 2);

            // Into the lake ahead (from 50 m), swimming at half speed under water there, then across it and ashore.
            Run("press SprintButton", "wait 7", "release SprintButton", "wait 22");
            // With O2 at 0, health is already down to between 90 and 92; another 13 s sprint and a
            // 10 s rest bring the player out of the water with O2 refilled to 100.
            Assert.InRange(player.transform.position.z, 53f, 54f);
            Assert.True(player.IsUnderWater);
            Assert.Equal(0f, player.O2Level);
            Assert.InRange(player.Health, 90f, 92f);
            Run("press SprintButton", "wait 13", "release SprintButton", "wait 10");
            Assert.False(player.IsUnderWater);
            Assert.Equal(100f, player.O2Level);

            // Hunger is set to 80 and health is noted here because the save written during sleep
            // must bring back these exact values when the last save is loaded after death.
            player.Hunger = 80;
            var health = player.Health;
            // Energy just above zero runs out within one second, which puts the player to sleep
            // and shows the sleep screen with its save button.
            player.Energy = 0.01f;
            var asleep = Run("wait 1");
            Assert.True(player.IsSleeping);
            Assert.Contains("Root/SleepTitle: You fell asleep from exhaustion", asleep);
            Assert.Contains("SaveAndExitButton/Label: Save game", asleep);
            // Hunger is frozen during sleep, so this value, about 79.94 after 1 s at 0.06 per
            // second, is the one that gets saved.
            hunger = player.Hunger;
            Run("wait 5");
            Assert.Equal(hunger, player.Hunger);

            // Save and exit returns to the menu; continuing loads that save, and the player comes
            // back still asleep.
            Assert.Contains("ContinueGameButton/Label: Continue", Run("click SaveAndExitButton", "wait 1"));
            Assert.Contains("Root/SleepTitle: You fell asleep from exhaustion", Run("click ContinueGameButton", "wait 6"));
            player = Player;
            Assert.True(player.IsSleeping);
            // Raising energy to 10 wakes the player within one second and removes the sleep title.
            player.Energy = 10;
            Assert.DoesNotContain("Root/SleepTitle: You fell asleep from exhaustion", Run("wait 1"));
            Assert.False(player.IsSleeping);

            // With zero hunger and 0.2 health the player dies within a second, and the death
            // screen hides the inventory button.
            player.Hunger = 0;
            player.Health = 0.2f;
            var dead = Run("wait 1");
            Assert.True(player.IsDead);
            Assert.Contains("Root/DeadTitle: You died", dead);
            Assert.DoesNotContain("InventoryButton/Label: Inventory", dead);

            // Loading builds a new player from the save made during sleep: hunger is between 79
            // and 80, health equals the value noted before sleep, and the GameManager still holds
            // a single WorldObjectsCreator.
            var loaded = Run("click LoadLastSaveButton", "wait 6");
            Assert.Contains("InventoryButton/Label: Inventory", loaded);
            Assert.NotSame(player, Player);
            Assert.False(Player.IsDead);
            Assert.InRange(Player.Hunger, 79f, 80f);
            Assert.Equal(health, Player.Health);
            Assert.Single(GameObject.FindWithTag("GameManager").GetComponents<WorldObjectsCreator>());
        }

        [Fact]
        public void TheClockRunsTheUfoFliesHuntersComeAtNightAndTheWeatherTurns()
        {
            // The hunter entry is clicked twice and the options are saved before the new game
            // starts, whose night later spawns a hunter.
            Run("click OptionsButton", "wait 0.1", "click OtherCatButton", "click ZombieHunterObject", "click ZombieHunterObject", "click SaveButton", "click BackButton");
            Run("click NewGameButton", "click YesButton", "wait 6");
            var world = GameObject.Find("WorldController").GetComponent<WorldController>();
            var sky = Object.FindObjectOfType<Sky>();
            var weather = Object.FindObjectOfType<SkyWeather>();
            var ufo = Object.FindObjectOfType<UfoController>();
            // The cycle time moves 10 ± 0.1 over 10 s; the clock then reads hour 10, and the sky's
            // time of day equals the smooth cycle percent times 24, to three decimals.
            var start = world.GetCurrentCycleTime();
            Run("wait 10");
            Assert.InRange(world.GetCurrentCycleTime(), start + 9.9f, start + 10.1f);
            Assert.Equal(10, world.Hours);
            Assert.Equal(world.GetDayNightCycleSmoothPercent() * 24, sky.Cycle.TimeOfDay, 3);
            Assert.False(ufo.UfoObject.activeSelf);
            Assert.Empty(Object.FindObjectsOfType<ZombieHunter>());

            // The UFO's chance is forced to 100 and the clock set to 2090; 16 s later it reads
            // 2122, which is 32 units, faster than the one per second seen above. By then the UFO
            // is shown and exactly one hunter is aimed at the player's zombie target.
            ufo.AppearPobably = 100;
            world.SetCurrentCycleTime(2090);
            Run("wait 16");
            Assert.Equal(2122, world.GetCurrentCycleTime(), 0);
            Assert.True(ufo.UfoObject.activeSelf);
            var hunter = Assert.Single(Object.FindObjectsOfType<ZombieHunter>());
            Assert.Same(Player.ZombieTarget, hunter.target);
            var far = (hunter.transform.position - Player.transform.position).magnitude;
            // Over the next 40 s the UFO is hidden and parked at (0, 200, -600), and the hunter
            // closes in on the player by 100 to 125 m.
            Run("wait 40");
            Assert.False(ufo.UfoObject.activeSelf);
            Assert.Equal(new Vector3(0, 200, -600), ufo.transform.position);
            Assert.InRange((hunter.transform.position - Player.transform.position).magnitude, far - 125, far - 100);

            // With the clock set to 700, every hunter is gone after 60 s.
            world.SetCurrentCycleTime(700);
            Run("wait 60");
            Assert.Empty(Object.FindObjectsOfType<ZombieHunter>());

            Assert.Equal(SkyWeather.WeatherType.Clear, weather.Type);
            // At ten times speed, up to twelve 10 s waits are allowed for the weather to leave
            // Clear, and the loop stops as soon as it does. The time scale is set back before the
            // asserts; the rain object is active exactly when the weather is Stormy.
            Time.timeScale = 10;
            for (var i = 0; i < 12 && weather.Type == SkyWeather.WeatherType.Clear; i++)
            {
                Run("wait 10");
            }
            Time.timeScale = 1;
            Assert.NotEqual(SkyWeather.WeatherType.Clear, weather.Type);
            Assert.Equal(weather.Type == SkyWeather.WeatherType.Stormy, Player.RainObject.activeSelf);
        }

        [Fact]
        public void ItemsMoveSwapMergeSplitDropAndArePickedUp()
        {
            var player = NewGameWithSupplies();
            // Dropping onto a filled slot swaps the two. Water and coffee trade places, the wood
            // moves to empty slot 8, the stone goes to quick slot 1, and the bayonet from quick
            // slot 0 lands in the slot the stone left. No drag icon is left on screen afterwards.
            var screen = Run("drag Slot_0 Slot_1", "drag Slot_2 Slot_8", "drag Slot_3 QuickSlot1", "drag QuickSlot0 Slot_3");
            Assert.Equal("CoffeePack 1,Bottled Water 1,-,Bayonet 1,Cap 1,Toadstool 1,ZebraRugRecipe 1,Cloth 10,Wood 30,-,-,-", Bag(player.Inventory));
            Assert.Contains("QuickSlot1/Name: Stone", screen);
            Assert.DoesNotContain(screen, l => l.StartsWith("DraggableItem"));
            // A slot emptied while its item is dragged still ends the drag, icon and all.
            var slot = player.InventoryPanel.Slots[0];
            var held = slot.Item;
            // Notify sends the drag messages straight to the slot, so the slot can be emptied
            // between the start and the end of the drag.
            UICamera.Notify(slot.gameObject, "OnDragStart", null);
            slot.Item = null;
            UICamera.Notify(slot.gameObject, "OnDragEnd", null);
            Assert.DoesNotContain(Run("wait 0.1"), l => l.StartsWith("DraggableItem"));
            slot.Item = held;
            // A worn torch swapped with wood leaves no durability bar on the wood's slot.
            player.Inventory.Slots[9] = ItemHolderFactory.GetItem("Torch", 1, 50);
            player.Inventory.NeedsRefresh = true;
            Run("wait 0.1", "drag Slot_9 Slot_8");
            Assert.False(player.InventoryPanel.Slots[9].DurabilityObject.activeSelf);
            Assert.Equal(0.25f, player.InventoryPanel.Slots[8].DurabilityProgress.fillAmount);
            // The torch is swapped back to slot 9 and removed, which restores the bag for the
            // steps below.
            Run("drag Slot_8 Slot_9");
            player.Inventory.Slots[9] = null;
            player.Inventory.NeedsRefresh = true;

            // Dropping the toadstool from slot 5 leaves a world item that becomes the player's
            // nearby item; picking it up fills the first empty slot, which is slot 2.
            Run("drag Slot_5 DropPlace", "wait 1");
            Assert.Null(player.Inventory.Slots[5]);
            Assert.Equal("Toadstool", player._nearWorldItem.ItemType);
            Run("click GetItemFromGroundButton", "wait 0.2");
            Assert.Equal("Toadstool", player.Inventory.Slots[2].Item.Name);

            // With the inventory open, a press and release of UseButton opens the box panel beside
            // it.
            var box = Run("click InventoryButton", "press UseButton", "release UseButton", "wait 0.2");
            Assert.Contains("Root/BoxTitle: Box", box);
            Assert.Contains("Root/InventoryTitle: Inventory", box);
            // Dragging the 30 wood into the box opens the split panel at the full 30; three Minus
            // clicks lower it to 27, so 27 go into the box and 3 stay in slot 8.
            var split = Run("drag InventoryPanel/Root/Slots/Slot_8 InventoryBoxPanel/Root/Slots/Slot_0",
                "click MoveToInventoryPanel/Root/MinusButton", "click MoveToInventoryPanel/Root/MinusButton", "click MoveToInventoryPanel/Root/MinusButton");
            Assert.Contains("Root/Amount: 27 / 30", split);
            Run("click OkButton");
            var boxInventory = player.InventoryBoxPanel.Slots[0].Inventory;
            Assert.Equal(3, player.Inventory.Slots[8].Amount);
            Assert.Equal("Wood 27,-,-,-,-,-,-,-", Bag(boxInventory));

            // The remaining 3 wood merge onto the box's stack of 27, making 30 and emptying slot
            // 8.
            Run("drag InventoryPanel/Root/Slots/Slot_8 InventoryBoxPanel/Root/Slots/Slot_0", "click OkButton");
            Assert.Null(player.Inventory.Slots[8]);
            Assert.Equal("Wood 30,-,-,-,-,-,-,-", Bag(boxInventory));
            // After one Plus click, OK moves the full 30 back into slot 9.
            var back = Run("drag InventoryBoxPanel/Root/Slots/Slot_0 InventoryPanel/Root/Slots/Slot_9", "click MoveToInventoryPanel/Root/PlusButton", "click OkButton");
            Assert.Equal("Wood 30", Bag(player.Inventory).Split(',')[9]);
            Assert.Contains("Slot_9/Amount: 30", back);
        }

        [Fact]
        public void EatingDrinkingEquippingAndWearingChangeThePlayer()
        {
            // Wearing the cap brings the equipment fill to 0.05.
            var player = NewGameWithSupplies();
            player.Hunger = 50;
            player.Thirst = 50;
            player.Energy = 50;
            Run("drag Slot_0 QuickSlot1", "drag Slot_1 QuickSlot2", "drag Slot_5 QuickSlot3", "drag Slot_4 HatSlot");
            Assert.Equal("Cap", player.Inventory.HatSlot.Item.Name);
            Assert.Equal(0.05f, player.EquipmentPanel.ProgressSpite.fillAmount, 3);

            // Starting from 50, water takes thirst to 90, coffee takes energy to 80, and the
            // toadstool takes hunger to 55 and leaves health at 80; the water leaves an empty
            // bottle in slot 0, and the used quick slots are cleared.
            Run("click QuickSlot1", "click QuickSlot2", "click QuickSlot3");
            Assert.Equal(90f, player.Thirst, 0);
            Assert.Equal(80f, player.Energy, 0);
            Assert.Equal(55f, player.Hunger, 0);
            Assert.Equal(80f, player.Health);
            Assert.Equal("Empty Bottled Water", player.Inventory.Slots[0].Item.Name);
            Assert.All(player.Inventory.QuickSlots.Skip(1), Assert.Null);

            // With the cap worn, MakeDamage(20) takes health from 80 to 61, a loss of 19.
            player.MakeDamage(20);
            Assert.Equal(61f, player.Health);

            // One click on the bayonet's quick slot draws it within 0.5 s; a second click puts it
            // away within 1.5 s and leaves the hands empty and idle.
            Run("click QuickSlot0", "wait 0.5");
            Assert.Equal("Bayonet", player.CurrentHandWeaponModel.Name);
            Assert.Equal(HandsStates.IdleWeapon, player.Hands.CurrentState);
            Run("click QuickSlot0", "wait 1.5");
            Assert.Null(player.CurrentHandWeaponModel);
            Assert.Equal(HandsStates.EmptyIdle, player.Hands.CurrentState);

            // The worn cap loses 2 to 4 durability over 3 s; set to 1, it wears out within 1.1 s,
            // the hat slot empties and the equipment fill drops to 0.
            var worn = player.Inventory.HatSlot.Item.CurrentDurability;
            Run("wait 3");
            Assert.InRange(player.Inventory.HatSlot.Item.CurrentDurability, worn - 4, worn - 2);
            player.Inventory.HatSlot.Item.CurrentDurability = 1;
            Run("wait 1.1");
            Assert.Null(player.Inventory.HatSlot);
            Assert.Equal(0f, player.EquipmentPanel.ProgressSpite.fillAmount);
        }

        [Fact]
        public void CraftingByCategoryTakesTimeLearnsRecipesAndResumesAfterLoading()
        {
            // The Tools list shows the hatchet but not the plank. Crafting takes the resources at
            // the start (wood 30 to 28, stone 3 to 0) and the hatchet is still in progress after 9
            // s. It lands in slot 3, the one the stones left, 1.5 s later.
            var player = NewGameWithSupplies();
            var tools = Run("click CraftButton", "click Tools");
            Assert.Contains("CraftSlot/Name: Small stone hatchet", tools);
            Assert.DoesNotContain("CraftSlot/Name: Plank", tools);
            Run("click CraftSlot#1", "wait 9");
            Assert.Equal("Small Stone Hatchet", player.CurrentCraftItem);
            Assert.Equal(28, player.Inventory.GetAmountResource(typeof(Assets.Scripts.Models.Items.Resource.WoodResource)));
            Assert.Equal(0, player.Inventory.GetAmountResource(typeof(Assets.Scripts.Models.Items.Resource.StoneResource)));
            Run("wait 1.5");
            Assert.Equal("Small Stone Hatchet", player.Inventory.Slots[3].Item.Name);

            // Using the zebra rug recipe from a quick slot uses it up and adds Zebra rug to the
            // Decor list.
            Run("click CraftButton", "drag Slot_6 QuickSlot1", "click QuickSlot1", "click CraftButton");
            var decor = Run("click Decor");
            Assert.Contains("CraftSlot/Name: Zebra rug", decor);
            Assert.Null(player.Inventory.QuickSlots[1]);

            // Plus raises the plank order to two, and wood drops from 28 to 24, two per plank.
            Run("click Resource", "click CraftSlot#1/PlusButton", "click CraftSlot#1", "wait 1");
            Assert.Equal("Wood Plank", player.CurrentCraftItem);
            Assert.Equal(24, player.Inventory.GetAmountResource(typeof(Assets.Scripts.Models.Items.Resource.WoodResource)));
            // The game is saved and exited in the middle of the plank craft. After continuing and
            // waiting 10 s, the loaded player holds both planks, wood is still 24 and no craft is
            // in progress, and the learned rug recipe is still listed.
            Run("click CraftButton", "click OptionsButton", "click SaveButton", "click OptionsButton", "click ExitButton", "wait 1");
            Run("click ContinueGameButton", "wait 6", "wait 4");
            var loaded = Player;
            Assert.Equal(2, loaded.Inventory.Slots.Where(s => s != null && s.Item.Name == "Wood Plank").Sum(s => s.Amount));
            Assert.Equal(24, loaded.Inventory.GetAmountResource(typeof(Assets.Scripts.Models.Items.Resource.WoodResource)));
            Assert.Equal(string.Empty, loaded.CurrentCraftItem);
            Assert.Contains("CraftSlot/Name: Zebra rug", Run("click CraftButton", "click Decor"));
        }
    }
}
