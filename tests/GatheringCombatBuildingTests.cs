using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Enemies;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using Assets.Scripts.Models.MapConstructions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // Gathering, combat, building and placing from the start, as a player goes: a new game, then a run along
    // the path ahead to the stations in the wilds past the lake (Scenes/Island/8-Wilds), where the HUD's buttons
    // do the rest.
    public class GatheringCombatBuildingTests : HostTest
    {
        // A new game, then a run straight ahead for the seconds given (at 8 a second, 0.4 a frame; half that swimming
        // across the lake, from 50 to 100 m).
        private void StartAndRun(string seconds) => Run("click NewGameButton", "click YesButton", "wait 6", "press SprintButton", "wait " + seconds, "release SprintButton");

        private void PickUp(int count)
        {
            for (var i = 0; i < count; i++)
            {
                Run("click GetItemFromGroundButton", "wait 0.1");
            }
        }

        private void SaveAndContinue() =>
            Run("click OptionsButton", "click SaveButton", "click OptionsButton", "click ExitButton", "wait 1", "click ContinueGameButton", "wait 6");

        private static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().Single(c => c.name == name);

        private static int Lying<T>() => Object.FindObjectsOfType<WorldItem>().Where(w => w.Get().Item is T).Sum(w => w.Amount);

        [Fact]
        public void TheHatchetFellsTheTreeAndThePickBreaksStoneOffTheRock()
        {
            StartAndRun("19.95");
            PickUp(2);
            // The first run's inventory has opened by itself by now.
            Run("wait 1", "drag Slot_2 QuickSlot1", "drag Slot_3 QuickSlot2", "click QuickSlot1", "wait 1.1");

            var screen = Run("click AttackButton", "wait 1", "click QuickSlot2", "wait 1.1", "click AttackButton", "wait 1");
            Assert.Contains("InfoLog/Text: This tool can't get this resource", screen);
            Run("click QuickSlot1", "wait 1.1");
            for (var hit = 0; hit < 4; hit++)
            {
                Run("click AttackButton", "wait 1");
            }
            Run("click QuickSlot2", "wait 1.1", "click AttackButton", "wait 1");

            var player = Player;
            Assert.Equal(4, player.Inventory.GetAmountResource(typeof(WoodResource)));
            Assert.DoesNotContain(Object.FindObjectsOfType<CraftResourceSpawner>(), s => s.name == "ResourceYoungTree(Clone)");
            var stone = player.Inventory.GetAmountResource(typeof(StoneResource));
            Assert.InRange(stone, 1, 3);
            Assert.Equal(20 - stone, Object.FindObjectsOfType<CraftResourceSpawner>().Single(s => s.transform.position.z == 112.8f).Amount);
        }

        [Fact]
        public void EachWeaponKillsItsAnimalTheC4BlowsTheDoorAndCarcassesBecomeLootBoxes()
        {
            StartAndRun("19.95");
            Run("wait 2", "press SprintButton", "wait 7.7", "release SprintButton");
            // The bayonet on the rabbit beside the weapons, aimed at by the HUD's auto aim.
            Run("click AutoAimButton", "click QuickSlot0", "wait 0.3", "click AttackButton", "wait 1");
            PickUp(7);
            Run("drag Slot_2 QuickSlot1", "drag Slot_4 QuickSlot2", "drag Slot_6 QuickSlot3", "drag Slot_7 QuickSlot4", "drag Slot_8 QuickSlot0", "click InventoryButton");
            string[] next = { "click AutoAimButton", "press SprintButton", "wait 1.4", "release SprintButton", "click AutoAimButton" };
            // The Colt on the deer, the crossbow on the boar, a grenade between the chicken and the crab.
            Run(next.Concat(new[] { "click QuickSlot1", "wait 3.5", "click AttackButton", "wait 0.6", "click AttackButton", "wait 0.6" }).ToArray());
            Run(next.Concat(new[] { "click QuickSlot2", "wait 1.5", "click AttackButton", "wait 1", "click AttackButton", "wait 1" }).ToArray());
            Run(next.Concat(new[] { "click QuickSlot3", "wait 1.5", "click AttackButton", "wait 4" }).ToArray());
            var animals = Object.FindObjectsOfType<Animal>().Where(a => Mathf.Abs(a.transform.position.x) < 5 && a.transform.position.z > 165 && a.transform.position.z < 220).ToList();
            Assert.Equal(new[] { "Boar", "Chicken", "Crab", "Deer", "Rabbit" }, animals.Select(a => a.AnimalName).OrderBy(n => n));
            Assert.All(animals, a => Assert.True(a.IsDead));
            Assert.All(animals, a => Assert.Equal(a.AnimalName, a.GetComponentInChildren<InventoryBox>().Name));
            var deer = animals.Single(a => a.AnimalName == "Deer").GetComponentInChildren<InventoryBox>().GetInventory();
            Assert.Equal(new[] { "Meat", "Cloth", "Jir" }, deer.Slots.Where(s => s != null).Select(s => s.Item.Name));
            Assert.Equal(12, Player.Inventory.GetAmountResource(typeof(Ammo45Acp)));
            Assert.Equal(2, Player.Inventory.GetAmountResource(typeof(SmallBolt)));

            // C4 on the shed's door.
            Run("click AutoAimButton", "press SprintButton", "wait 1.4", "release SprintButton", "click QuickSlot4", "wait 1.5", "click AttackButton", "wait 7");
            Assert.True(Find<RotatedDoor>("ShedDoor").C4Placed);
            Run("wait 3");
            Assert.DoesNotContain(Object.FindObjectsOfType<RotatedDoor>(), d => d.name == "ShedDoor");

            // The tripwire before the zombie, which runs over it after the player steps back to the fox.
            Run("press SprintButton", "wait 3.65", "release SprintButton", "click QuickSlot0", "wait 0.1", "click AttackButton", "click AutoAimButton", "wait 1.5",
                "press SprintButton", "wait 0.4", "release SprintButton", "wait 4");
            var zombie = Object.FindObjectsOfType<Animal>().Single(a => a.AnimalName == "Zombie");
            Assert.True(zombie.IsDead);
            Assert.Empty(Object.FindObjectsOfType<TripwireController>());
            var screen = Run("click AutoAimButton", "wait 3", "press UseButton", "release UseButton", "wait 0.2");
            Assert.True(Player.InventoryBoxPanel.IsShowing);
            Assert.Contains("Slot_0/Name: Meat", screen);
        }

        [Fact]
        public void FoundationWallsCeilingStairsDoorAndWindowComeBackFromTheSaveAndBreakForPartOfTheirRecipe()
        {
            StartAndRun("21.95");
            PickUp(3);
            Run("drag Slot_2 QuickSlot1", "drag Slot_3 QuickSlot2", "drag Slot_4 QuickSlot3", "click InventoryButton");
            // The foundation lowered a whole unit by the HUD's minus button, against the cliff ahead.
            Run("click QuickSlot1", "wait 1.1", "click MinusButton", "click MinusButton", "click MinusButton", "click MinusButton", "click MinusButton", "click AttackButton", "wait 1");
            var manager = Player.GameManager.ConstructionManager;
            var square = Assert.Single(manager.ConstructionSquares);
            Assert.Equal((0, 128, 2f, "Wood Foundation"), (square.PosX, square.PosZ, square.Height, square.ItemName));
            Assert.Equal(new Vector3(2, 2, 130), manager.SqToContrLink[square].transform.position);
            // The wall with a door goes on the near side, reached with a jump.
            void PlaceInAJump(string slot) => Run("click " + slot, "wait 1.1", "click JumpButton", "wait 0.2", "click AttackButton", "wait 1.5");
            PlaceInAJump("QuickSlot2");

            // The rest from a step inside the foundation, by swipes: a look up for the ceiling, then a turn to the
            // right for the stairs and the window, each in a jump; then back out.
            var player = Player;
            player.Inventory.QuickSlots[1] = FactoryManager.ItemHolderFactory.GetItem("Wood Ceiling", 1);
            player.Inventory.QuickSlots[2] = FactoryManager.ItemHolderFactory.GetItem("Wooden Stairs", 1);
            player.Inventory.QuickSlots[4] = FactoryManager.ItemHolderFactory.GetItem("Wood Wall Window", 1);
            player.QuickslotsPanel.Refresh();
            Run("swipe 300 300 320 400 0.6", "swipe 900 300 900 348 0");
            PlaceInAJump("QuickSlot1");
            Run("swipe 900 348 972 300 0");
            PlaceInAJump("QuickSlot2");
            PlaceInAJump("QuickSlot4");
            Run("swipe 972 300 900 300 0", "wait 2", "swipe 300 300 300 200 0.6");

            SaveAndContinue();
            manager = Player.GameManager.ConstructionManager;
            square = Assert.Single(manager.ConstructionSquares);
            var stages = manager.SqToContrLink[square].StagesControllers;
            Assert.Equal(2, stages.Count);
            var parts = new[] { stages[0].DWall, stages[0].RWall, stages[0].Ceiling, stages[0].Stairs };
            Assert.Equal(new[] { "Wood Wall Door", "Wood Wall Window", "Wood Ceiling", "Wooden Stairs" }, parts.Select(p => p.GetComponent<ConstructionPartMarker>().ConstructionItemId));
            Assert.Equal(new[] { new Vector3(2, 4, 128), new Vector3(4, 4, 130), new Vector3(2, 6, 130), new Vector3(2, 4, 130) }, parts.Select(p => p.transform.position));
            Assert.NotNull(stages[0].DWall.GetComponentInChildren<RotatedDoor>());
            Assert.Single(stages[0].RWall.GetComponent<ConstructionPartMarker>().WindowPlacer.transform.Cast<Transform>());

            // The crowbar breaks the door wall (80% of its 12 planks back), then the foundation with the rest.
            Run("click QuickSlot3", "wait 1.1", "click JumpButton", "wait 0.2", "click AttackButton", "wait 1.5");
            Assert.Null(stages[0].DWall);
            Assert.Equal(9, Lying<WoodPlankItem>());
            // The foundation's top is above the eyes: the swing lands in a jump.
            Run("click AttackButton", "wait 0.25", "click JumpButton", "wait 1.5");
            Assert.Empty(manager.ConstructionSquares);
            Assert.Equal(9 + 8 + 8 + 9 + 16, Lying<WoodPlankItem>());
        }

        [Fact]
        public void PlacedObjectsStandWhereTheyWerePutAndComeBackFromTheSaveWhereTheCarriedWellWasPutDown()
        {
            StartAndRun("23.7");
            PickUp(7);
            Run("drag Slot_2 QuickSlot1", "drag Slot_3 QuickSlot2", "drag Slot_4 QuickSlot3", "drag Slot_5 QuickSlot4", "click InventoryButton");
            void Place(string slot, string step) => Run("click " + slot, "wait 1.1", "click AttackButton", "wait 1", "press SprintButton", "wait " + step, "release SprintButton");
            Place("QuickSlot1", "0.15");
            Place("QuickSlot2", "0.15");
            Place("QuickSlot3", "0.15");
            Place("QuickSlot4", "0.15");
            Run("click InventoryButton", "drag Slot_6 QuickSlot1", "drag Slot_7 QuickSlot2", "drag Slot_8 QuickSlot3", "click InventoryButton");
            Place("QuickSlot1", "0.5");
            Place("QuickSlot2", "0.15");
            Run("click QuickSlot3", "wait 1.1", "click AttackButton", "wait 1");
            // The well carried on with a long press of Use and put down with a short one.
            Run("press UseButton", "wait 1.2", "release UseButton");
            Assert.Same(Player.DropObjectSpawnPlace.transform, Find<WellInteractive>("Well(Clone)").transform.parent);
            Run("press SprintButton", "wait 0.5", "release SprintButton", "press UseButton", "release UseButton", "wait 1");

            var placed = new[] { "CampFire", "InventoryBox", "Fishtrap", "OilLamp", "Pigsty", "Furnace", "Well" };
            var expected = new[] { 142, 144, 146, 148, 150, 154.8f, 161.6f }.Select(z => new Vector3(0, 0, z)).ToArray();
            Vector3[] Positions() => placed.Select(n => Find<GroundItemController>(n + "(Clone)").transform.position).ToArray();
            Assert.Equal(expected, Positions(), new Near());
            Assert.All(Player.Inventory.QuickSlots.Skip(1), Assert.Null);

            SaveAndContinue();
            Assert.Equal(expected, Positions(), new Near());
            Assert.NotNull(Find<GroundItemController>("Furnace(Clone)").GetComponent<FurnaceInteractive>());
        }

        // The bow shoots from its draw's animation events: an arrow an Attack, each taking the bow's damage off the deer.
        [Fact]
        public void TheBowShootsTheDeerTwiceAnArrowAShot()
        {
            StartAndRun("19.95");
            Run("wait 4", "press SprintButton", "wait 9.05", "release SprintButton");
            PickUp(2);
            Run("wait 1", "drag Slot_2 QuickSlot1", "click InventoryButton", "click QuickSlot1", "wait 1.1", "click AutoAimButton", "wait 0.3", "click AttackButton", "wait 0.5");
            var deer = Object.FindObjectsOfType<Animal>().Single(a => a.AnimalName == "Deer" && a.transform.position.z > 180);
            Assert.Equal((30f, 4), (deer.Health, Player.Inventory.GetAmountResource(typeof(Arrow))));
            var arrow = Object.FindObjectOfType<ArrowController>().transform.position;
            Run("wait 0.1");
            Assert.NotEqual(arrow, Object.FindObjectOfType<ArrowController>().transform.position);
            Run("wait 0.5", "click AttackButton", "wait 1");
            Assert.True(deer.IsDead);
            Assert.Equal(3, Player.Inventory.GetAmountResource(typeof(Arrow)));
        }

        // A hunter is set off by a tripwire as the player is: it walks into the wire and the blast kills it.
        [Fact]
        public void AHunterWalkingIntoATripwireIsBlownUp()
        {
            StartAndRun("23.7");
            var player = Player;
            player.Inventory.QuickSlots[1] = FactoryManager.ItemHolderFactory.GetItem("Tripwire", 1);
            player.QuickslotsPanel.Refresh();
            Run("click QuickSlot1", "wait 0.1", "click AttackButton");
            var wire = Assert.Single(Object.FindObjectsOfType<TripwireController>());
            var hunter = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Enemies/ZombieHunter")).GetComponent<ZombieHunter>();
            hunter.transform.position = new Vector3(0, 0, 148);
            hunter.target = player.ZombieTarget;

            Run("wait 4");
            Assert.Equal(AnimalState.Dead, hunter.CurrentState);
            Assert.False(wire);
        }

        private class Near : IEqualityComparer<Vector3>
        {
            public bool Equals(Vector3 a, Vector3 b) => (a - b).magnitude < 0.01f;
            public int GetHashCode(Vector3 v) => 0;
        }
    }
}
