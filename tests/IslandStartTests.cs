/*
 * Plays the island start as a player would. Each Run call takes typed commands such as click,
 * wait, press and swipe, and returns the screen's "path: text" lines. Player reads the character
 * after those steps. One test checks what a new game sets up, two measure how swipes on each half
 * of the screen turn or move the player, and one saves, exits to the menu and continues, then
 * compares the reloaded character with the values set before the save.
 */
using System.Linq;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models;
using Assets.Scripts.UI.Craft;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // The island's start from the menu, as a player goes: a new game, then a save and Continue.
    public class IslandStartTests : HostTest
    {
        [Fact]
        public void NewGameLoadsTheIslandWithStarterItemsHudPanelsAndWorld()
        {
            // The 6 second wait lets the island finish loading before the screen lines are taken.
            var screen = Run("click NewGameButton", "click YesButton", "wait 6");

            Assert.Equal("SmallIsland", Application.loadedLevelName);
            Assert.Contains("InventoryButton/Label: Inventory", screen);
            Assert.Contains("QuickSlot0/Name: Bayonet", screen);
            Assert.DoesNotContain("LoadingScreen/LoadingLabel: Loading...", screen);
            var player = Player;
            Assert.Equal("Bayonet", player.Inventory.QuickSlots[0].Item.Name);
            // Only filled bag slots are listed, in slot order, so exactly two items must be there
            // with the water first; the bayonet is in a quick slot instead.
            Assert.Equal(new[] { "Bottled Water", "CoffeePack" }, player.Inventory.Slots.Where(s => s != null).Select(s => s.Item.Name));
            Assert.False(player.InventoryPanel.IsShowing);
            Assert.False(player.EquipmentPanel.IsShowing);
            Assert.False(player.InventoryBoxPanel.IsShowing);
            Assert.Equal(12, player.InventoryPanel.Slots.Count);
            Assert.NotEmpty(player.MainHud.CraftPanel.GetComponentsInChildren<CraftSlotController>(true));
            Assert.InRange(player.MainHud.WorldController.GetCurrentCycleTime(), 1100f, 1110f);
            Assert.NotEmpty(Object.FindObjectsOfType<CraftResourceSpawner>());
            Assert.NotEmpty(Object.FindObjectsOfType<Animal>());

            screen = Run("click InventoryButton");
            // The panel shows display text, which differs from the item names checked above:
            // "Bottled water" and "Coffee" against "Bottled Water" and "CoffeePack".
            Assert.Contains("Slot_0/Name: Bottled water", screen);
            Assert.Contains("Slot_1/Name: Coffee", screen);
        }

        [Fact]
        public void ASwipeOnTheRightTurnsThePlayerAroundAndOneOnTheLeftWalksHimBackToTheStart()
        {
            // This swipe moves 144 px right on the right half; at the 1.25° per pixel of the test
            // below, that is 144 × 1.25 = 180°.
            Run("click NewGameButton", "click YesButton", "wait 6", "press SprintButton", "wait 1", "release SprintButton", "swipe 700 360 844 360 0", "wait 3");
            Assert.InRange(Player.transform.eulerAngles.y, 179f, 181f);
            // A swipe on the left half, held 2.15 seconds, walks the turned player back to within
            // 0.1 of the start point (0, 1, 0).
            Run("swipe 300 300 300 400 2.15");
            Assert.True(Vector3.Distance(new Vector3(0, 1, 0), Player.transform.position) < 0.1f);
        }

        [Fact]
        public void ACameraFingerTurnsTheViewByItsMovesAloneAndNeverWalks()
        {
            // From the right half across the middle: 100 px, a turn of 125° to the left and no step.
            Run("click NewGameButton", "click YesButton", "wait 6", "swipe 700 360 600 360 0", "wait 3");
            // Yaw is read in the 0–360 range, so a turn of 125° to the left from 0 shows as 360 −
            // 125 = 235.
            Assert.InRange(Player.transform.eulerAngles.y, 234f, 236f);
            Assert.True(Vector3.Distance(new Vector3(0, 1, 0), Player.transform.position) < 0.01f);
            // 36 px, then held still for a second: 45° to the right, and no more.
            Run("swipe 700 360 736 360 1", "wait 3");
            Assert.InRange(Player.transform.eulerAngles.y, 279f, 281f);
        }

        [Fact]
        public void ContinueAfterASaveLoadsTheSaveBack()
        {
            Run("click NewGameButton", "click YesButton", "wait 6");
            var player = Player;
            player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("Wood", 7));
            player.Hunger = 42;
            player.transform.position = new Vector3(12, 1, -8);

            Run("click OptionsButton", "click SaveButton", "click OptionsButton", "click ExitButton", "wait 1");
            Assert.Equal(GameHost.MenuScene, Application.loadedLevelName);
            var screen = Run("click ContinueGameButton", "wait 6");

            Assert.Equal("SmallIsland", Application.loadedLevelName);
            Assert.Contains("QuickSlot0/Name: Bayonet", screen);
            var loaded = Player;
            // A different object shows that the character was rebuilt from the save and was not
            // kept across the scene change.
            Assert.NotSame(player, loaded);
            Assert.Equal(7, loaded.Inventory.GetAmountResource(typeof(Assets.Scripts.Models.Items.Resource.WoodResource)));
            Assert.Equal("Bottled Water", loaded.Inventory.Slots[0].Item.Name);
            Assert.InRange(loaded.Hunger, 41.5f, 42f);
            // With precision 1 both values are rounded to one decimal place before they are
            // compared, and the height is not checked.
            Assert.Equal(12f, loaded.transform.position.x, 1);
            Assert.Equal(-8f, loaded.transform.position.z, 1);
        }
    }
}
