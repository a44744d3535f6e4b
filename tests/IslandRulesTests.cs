/*
 * Runs the island's survival, clock, crafting, weapon, building, multiplayer-construction and
 * animal rules through the game's own components in a stepped engine, then checks the state they
 * leave. Most tests first call LayPlayer, which builds the player rig, HUD, craft panel, bag and
 * quick slots, and injects non-public references by reflection through Set. Engine.Run and
 * Engine.Step advance game time, so each expected number is the result of the real per-frame code.
 * Every script exception the engine reports is collected in _errors, and many tests end by
 * asserting that list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Enemies;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using Assets.Scripts.Models.Items.Сlothing.Backpacks;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Multiplayer;
using Assets.Scripts.Multiplayer.JsonMessages;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;
using Assets.Scripts.UI.Craft;
using Assets.Scripts.UI.HUD;
using Assets.Scripts.UI.InventoryControllers;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Tests
{
    // The island's rules (jobs 14-22), run through the game's own classes on the objects that the
    // island's views give them: the player rig, its HUD, craft panel, bag and quick slots.
    public class IslandRulesTests : EngineTest, IDisposable
    {
        /// <summary>
        /// Filled by the Engine.ScriptException subscription in the constructor, so an exception
        /// thrown inside a component's frame code fails a test through Assert.Empty instead of
        /// going unnoticed.
        /// </summary>
        private readonly List<Exception> _errors = new List<Exception>();
        /// <summary>
        /// Holder for prefab templates; because it is inactive, the templates under it do not run
        /// or show up in searches, and only their clones do.
        /// </summary>
        private readonly GameObject _prefabs;
        /// <summary>
        /// Set by LayPlayer; tests that never call it leave these three null.
        /// </summary>
        private GameManager _game;
        private PlayerViewController _player;
        private PlayerMainHUD _hud;

        public IslandRulesTests()
        {
            // Seeds Unity's random generator so rolls such as the UFO's appearance come out the
            // same on every run, which keeps that test's 5 to 15 range stable.
            Random.InitState(7);
            Engine.ScriptException += _errors.Add;
            // Prefabs wait under an inactive holder, as assets do; their clones come alive.
            _prefabs = new GameObject("Prefabs");
            _prefabs.SetActive(false);
        }

        /// <summary>
        /// Implemented explicitly so that the subscription is removed before the inherited Dispose
        /// runs; otherwise later engine exceptions would still land in this instance's list.
        /// </summary>
        void IDisposable.Dispose()
        {
            Engine.ScriptException -= _errors.Add;
            Dispose();
        }

        [Fact]
        public void SurvivalStatsMoveWithTime()
        {
            // Live, so the player's own frame loop updates the stats.
            LayPlayer(true);
            // After 10 s the test expects energy 99.5, hunger 99.4 and thirst 99.3, that is 0.05,
            // 0.06 and 0.07 per second, with health untouched while all three stay high.
            Engine.Run(10f);
            Assert.Equal(99.5f, _player.Energy, 1);
            Assert.Equal(99.4f, _player.Hunger, 1);
            Assert.Equal(99.3f, _player.Thirst, 1);
            Assert.Equal(100f, _player.Health);

            // Underwater for 25 s: oxygen is expected to run out and health to fall by 15. Back on
            // air for 5 s, oxygen is expected to have climbed back to 50.
            _player.IsUnderWater = true;
            Engine.Run(25f);
            Assert.Equal(0f, _player.O2Level);
            Assert.Equal(85f, _player.Health, 0);
            _player.IsUnderWater = false;
            Engine.Run(5f);
            Assert.Equal(50f, _player.O2Level, 0);

            // With hunger and thirst both at zero, 10 s are expected to take another 10 health,
            // from 85 to 75, which matches the 0.5 and 0.5 per second that LayPlayer writes into
            // HungerLifeDecSpeed and ThirstLifeDecSpeed.
            _player.Hunger = 0f;
            _player.Thirst = 0f;
            Engine.Run(10f);
            Assert.Equal(75f, _player.Health, 0);
            Assert.Empty(_errors);
        }

        [Fact]
        public void WorldClockCountsOnlyTheHoursThatPass()
        {
            var clock = new GameObject("WorldController").AddComponent<WorldController>();
            clock.SendDayCycleToLeaderboard = true;
            // With a 2400 cycle every 100 units make one hour, so 1100 reads as hour 11 after the
            // first frame.
            clock._fullCycleTime = 2400f;
            clock._currentCycleTime = 1100f;
            Engine.Step();
            Assert.Equal(11, clock.Hours);
            // The first frame only sets the starting hour; the "CurrentHouse" counter stays at 0.
            Assert.Equal(0, PlayerPrefs.GetInt("CurrentHouse", 0));

            // A load moves the clock on by the time away: no hour passed here.
            clock.SetCurrentCycleTime(1590f);
            // Jumping to 1590 (hour 15.9) through SetCurrentCycleTime is a load, and a load must
            // not count as an hour passing, so the counter is still 0.
            Engine.Step();
            Assert.Equal(0, PlayerPrefs.GetInt("CurrentHouse", 0));
            // Ten seconds of running carry the clock past 1600, into hour 16, and that single
            // crossing raises the counter to 1.
            Engine.Run(10f);
            Assert.Equal(16, clock.Hours);
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentHouse", 0));

            // With the counter one short of 24, the next crossed hour (into 17) is expected to
            // wrap it to 0 and add one to "AmountDaysOnIslands".
            PlayerPrefs.SetInt("CurrentHouse", 23);
            Engine.Run(100f);
            Assert.Equal(0, PlayerPrefs.GetInt("CurrentHouse", 0));
            Assert.Equal(1, PlayerPrefs.GetInt("AmountDaysOnIslands", 0));
        }

        [Fact]
        public void NightDimsTheLightAndTheMorningBringsItBack()
        {
            // Starts at full daylight so the night's dimming can be seen against a known value.
            RenderSettings.ambientIntensity = 1f;
            var clock = new GameObject("WorldController").AddComponent<WorldController>();
            clock.ChangeAmbientIntensity = true;
            clock._fullCycleTime = 2400f;
            // 1995 of 2400 is hour 19.95, just before evening.
            clock._currentCycleTime = 1995f;
            // The sky follows the clock; this island has no weather controller.
            var look = new GameObject("DayTime").AddComponent<DayTimeController>();
            look.Sun = new GameObject("Sun").AddComponent<Light>();
            look.SkyController = new GameObject("Sky").AddComponent<Sky>();
            look.SunColorGradient = new Gradient();
            look.TreesMaterial = new List<Material>();

            // After 300 s the sky's time of day must equal the clock's smooth percentage times 24
            // to three places, and the ambient light must be dimmed into 0.05 to 0.5.
            Engine.Run(300f);
            Assert.Empty(_errors);
            Assert.Equal(clock.GetDayNightCycleSmoothPercent() * 24, look.SkyController.Cycle.TimeOfDay, 3);
            Assert.InRange(RenderSettings.ambientIntensity, 0.05f, 0.5f);
            // Running on past the end of the cycle into the next morning is expected to restore
            // the full intensity of 1.
            Engine.Run(500f);
            Assert.Equal(1f, RenderSettings.ambientIntensity);
        }

        [Fact]
        public void UfoRollsOnceEachTimeItsHourComesAndLightsUpWhileScanning()
        {
            var clock = new GameObject("WorldController").AddComponent<WorldController>();
            clock._fullCycleTime = 2400f;
            var ufo = new GameObject("Ufo").AddComponent<UfoController>();
            ufo.WorldController = clock;
            // On a 2400 cycle, scan time 1000 is hour 10. AppearPobably 50 is the chance the test
            // relies on when it expects about half of the passes to bring the saucer.
            ufo.ScanStartTime = 1000;
            ufo.AppearPobably = 50;
            ufo.Speed = 50f;
            ufo.UfoObject = Child(ufo.gameObject, "Saucer");
            ufo.Light = Add<Light>(ufo.gameObject, "Beam");
            var target = new GameObject("Target");
            target.transform.position = new Vector3(0, 0, 50);
            // A single target 50 units ahead gives the saucer somewhere to fly.
            ufo.TragetPoints = new List<Transform> { target.transform };

            var flights = 0;
            var lit = false;
            // Twenty passes, each rewinding the clock to 995, 5 units before the scan hour, and
            // stepping 600 frames, so every pass crosses hour 10 once and rolls once.
            for (var pass = 0; pass < 20; pass++)
            {
                clock._currentCycleTime = 995f;
                var came = false;
                for (var frame = 0; frame < 600; frame++)
                {
                    Engine.Step();
                    // A pass counts as a flight if the saucer was active on any frame of it; the
                    // beam only has to be lit on some frame across all passes.
                    came |= ufo.UfoObject.activeSelf;
                    lit |= ufo.Light.enabled;
                }
                flights += came ? 1 : 0;
            }
            // Twenty rolls at 50 are expected to bring the saucer between 5 and 15 times, and the
            // beam must be off again after the last pass.
            Assert.InRange(flights, 5, 15);
            Assert.True(lit);
            Assert.False(ufo.Light.enabled);
        }

        [Fact]
        public void NightHuntersComeWhenTheOptionWasNeverChanged()
        {
            // Nothing writes the night-hunter option to PlayerPrefs here, so the controller sees
            // its default value.
            LayPlayer();
            new GameObject("WorldController").AddComponent<WorldController>();
            // The prefab sits under the inactive holder, so the ZombieHunter on it is not returned
            // by FindObjectsOfType; only an active spawned clone is.
            var hunterPrefab = Child(_prefabs, "Hunter");
            hunterPrefab.AddComponent<ZombieHunter>();
            var start = new GameObject("Start");
            start.transform.localPosition = new Vector3(500, 0, 0);
            var hunters = new GameObject("ZombieHunters").AddComponent<ZombieHuntersController>();
            hunters.MaxHunters = 1;
            hunters.HunterPrefabs = new List<GameObject> { hunterPrefab };
            hunters.StartPositions = new List<Transform> { start.transform };
            hunters.HomeTarget = start.transform;
            hunters.OtherTargets = new List<Transform> { start.transform };

            Engine.Run(20f);
            // With MaxHunters 1 exactly one hunter is expected after 20 s, no more and none
            // missing.
            Assert.Single(Object.FindObjectsOfType<ZombieHunter>());
        }

        [Fact]
        public void SleepScreenClosesWhenThePlayerWakesOrOnItsCloseButton()
        {
            LayPlayer();
            // At energy 3 the freshly laid sleep view stays open through a frame.
            _player.Energy = 3f;
            var sleep = LaySleepView();
            Engine.Step();
            // Unity's bool conversion on an Object is false once it is destroyed, so these asserts
            // check whether the view still exists.
            Assert.True(sleep);
            // Raising energy to 6 counts as waking, and the view is expected to be destroyed on
            // the next frame.
            _player.Energy = 6f;
            Engine.Step();
            Assert.False(sleep);

            // At zero energy the player cannot wake, so this time only the close button can remove
            // the view.
            _player.Energy = 0f;
            sleep = LaySleepView();
            UICamera.Click(sleep.CloseWindowButton);
            Engine.Step();
            Assert.False(sleep);
        }

        [Fact]
        public void CraftingSpendsTheRecipeFromEveryStackAndTakesItsTime()
        {
            LayPlayer();
            var inventory = _player.Inventory;
            // Nine wood spread over two bag slots and one quick slot.
            inventory.Slots[0] = FactoryManager.ItemHolderFactory.GetItem("Wood", 3);
            inventory.Slots[1] = FactoryManager.ItemHolderFactory.GetItem("Wood", 2);
            inventory.QuickSlots[0] = FactoryManager.ItemHolderFactory.GetItem("Wood", 4);

            // Four planks at 2 wood each take 8 of the 9 wood at once; only 1 is left, and it sits
            // in the quick slot, so the bag slots were drained first.
            _hud.CraftController.Craft(FactoryManager.ItemBaseFactory.GetItem("Wood Plank"), 4);
            Assert.Equal(1, inventory.GetAmountResource(typeof(WoodResource)));
            Assert.Equal(1, inventory.QuickSlots[0].Amount);
            // The planks arrive together at the end of the batch: none at 7.9 s and all four by
            // 8.1 s, which is 2 s per plank.
            Engine.Run(7.9f);
            Assert.Equal(0, inventory.GetAmountResource(typeof(WoodPlankItem)));
            Engine.Run(0.2f);
            Assert.Equal(4, inventory.GetAmountResource(typeof(WoodPlankItem)));
            Assert.Empty(_errors);
        }

        [Fact]
        public void ResumedCraftFinishesWhenTheWholeBatchIsDone()
        {
            LayPlayer();
            // Saved while 3 planks were crafting, 3 s into their 6 s.
            _player.CurrentCraftItem = "Wood Plank";
            // A saved craft of 3 planks started 3 s ago; at 2 s per plank the whole batch needs 6
            // s, leaving 3 s.
            _player.currentCraftItemAmount = 3;
            _player.StartCraftTime = DateTime.Now.AddSeconds(-3);
            // SetCraftCondition picks the saved craft up from the player's fields and resumes it.
            _hud.CraftPanel.SetCraftCondition();
            Assert.Equal(0, _player.Inventory.GetAmountResource(typeof(WoodPlankItem)));
            // At 2.5 s into the remaining 3 s nothing has been delivered, and at 3.5 s all 3
            // planks arrive at once, not one by one.
            Engine.Run(2.5f);
            Assert.Equal(0, _player.Inventory.GetAmountResource(typeof(WoodPlankItem)));
            Engine.Run(1f);
            Assert.Equal(3, _player.Inventory.GetAmountResource(typeof(WoodPlankItem)));
        }

        [Fact]
        public void UsingARecipeTeachesItsCraftOnce()
        {
            LayPlayer();
            // Two coffee-rug recipes and one bear-rug recipe.
            var coffee = FactoryManager.ItemHolderFactory.GetItem("Coffee Rug Recipe", 2);
            var bear = FactoryManager.ItemHolderFactory.GetItem("BearRugRecipe", 1);
            _player.UseItem(coffee);
            _player.UseItem(coffee);
            _player.UseItem(bear);
            // The second coffee use teaches nothing new and is not spent, so one copy of 2
            // remains. The bear recipe is not spent either, and "Coffee Rug" is the only craft
            // learned.
            Assert.Equal(1, coffee.Amount);
            Assert.Equal(1, bear.Amount);
            Assert.Equal(new[] { "Coffee Rug" }, _hud.CraftPanel.GetLearnedRecipes());
            // The newly learned craft also gets a slot in the craft panel's grid.
            Assert.NotNull(CraftSlot("Coffee Rug"));
        }

        [Fact]
        public void BigBackpackGivesTwentySlotsAndNoMediumOneReplacesIt()
        {
            LayPlayer();
            // Enough leather, rope and cloth for a big backpack and then a medium one.
            Give("Leather", 30);
            Give("Rope", 15);
            Give("Cloth", 30);
            _hud.CraftController.Craft(FactoryManager.ItemBaseFactory.GetItem("BigBackpack"), 1);
            // The craft is expected to be done within 90.5 s. The bag, the bag panel's slot list
            // and its SlotsCount then all read 20.
            Engine.Run(90.5f);
            Assert.Equal(BackpackType.Big, _player.BackpackType);
            Assert.Equal(20, _player.Inventory.Slots.Count);
            Assert.Equal(20, _player.InventoryPanel.Slots.Count);
            Assert.Equal(20, _player.InventoryPanel.SlotsCount);

            // Starting the medium backpack from its craft slot spends leather, 10 is left after
            // it, but when it finishes the backpack type and the 20 slots remain those of the big
            // one.
            CraftSlot("MediumBackpack").Clicked();
            Engine.Run(60.5f);
            Assert.Equal(BackpackType.Big, _player.BackpackType);
            Assert.Equal(10, _player.Inventory.GetAmountResource(typeof(Leather)));
            Assert.Equal(20, _player.InventoryPanel.SlotsCount);
        }

        [Fact]
        public void ArrowFliesFromTheBowAlongItsAim()
        {
            LayPlayer();
            // A bow built under the player with its own animation, arrow placer and an arrow
            // prefab kept inactive under the holder.
            var bow = Child(_player.gameObject, "Bow").AddComponent<BowController>();
            bow.AttackAnimation = bow.gameObject.AddComponent<Animation>();
            bow.ArrowPlacer = Child(bow.gameObject, "ArrowPlacer");
            bow.ArrowPrefab = Child(_prefabs, "Arrow");
            bow.ArrowPrefab.AddComponent<ArrowController>();
            bow.Item = FactoryManager.ItemBaseFactory.GetItem("Bow");
            // A collider 30 units ahead for the arrow's flight to face.
            var tree = new GameObject("Tree").AddComponent<BoxCollider>();
            tree.transform.position = new Vector3(0, 0, 30);
            // One frame lets the new components start before the shot.
            Engine.Step();

            // Attack plays the bow's move and Shoot spawns the arrow, so FindObjectOfType finds
            // the clone and not the inactive prefab.
            bow.Attack();
            bow.Shoot();
            var arrow = Object.FindObjectOfType<ArrowController>();
            Engine.Run(1f);
            // One second in, the arrow is expected at exactly (0, 0, 1) along the aim, and it is
            // expected to be destroyed 2.1 s later.
            Assert.Equal(new Vector3(0, 0, 1), arrow.transform.position);
            Engine.Run(2.1f);
            Assert.False(arrow);
        }

        [Fact]
        public void TorchTappedAfterAnEmptySlotIsLit()
        {
            LayPlayer();
            // Only the second quick slot holds an item; the first is empty.
            _player.Inventory.QuickSlots[1] = FactoryManager.ItemHolderFactory.GetItem("Torch", 1);
            _player.QuickslotsPanel.Refresh();
            // Tapping the empty slot must still make it the active slot, so the next tap switches
            // away from a slot with no item.
            UICamera.Click(_player.QuickslotsPanel.QuickSlots[0].gameObject);
            Assert.Same(_player.QuickslotsPanel.QuickSlots[0], _player.QuickslotsPanel.ActiveSlot);
            UICamera.Click(_player.QuickslotsPanel.QuickSlots[1].gameObject);
            // A torch taken after an empty slot must be lit without throwing.
            Engine.Step();
            Assert.Empty(_errors);
            Assert.NotNull(_player.CurrentTorch);
        }

        [Fact]
        public void LugerFiresFromItsOwnMagazine()
        {
            LayPlayer();
            // One Luger in the quick slot and 10 rounds of its ammo in the bag.
            _player.Inventory.QuickSlots[0] = FactoryManager.ItemHolderFactory.GetItem("Luger", 1);
            Give("LugerAmmo", 10);
            _player.QuickslotsPanel.Refresh();
            UICamera.Click(_player.QuickslotsPanel.QuickSlots[0].gameObject);
            // 3.5 s covers the draw and any reload before the first shot.
            Engine.Run(3.5f);
            // One shot is expected to leave 9 rounds in the bag and 7 in the Luger's own magazine,
            // and the ammo label to read "7/2".
            _player.AttackButtonClicked(null);
            Assert.Equal(9, _player.Inventory.GetAmountResource(typeof(LugerAmmo)));
            Assert.Equal(7, _player.Inventory.QuickSlots[0].Item.CurrentMagazine);
            Assert.Equal("7/2", _hud.CurrentAmmoObject.GetComponentInChildren<UILabel>().text);
            Assert.Empty(_errors);
        }

        [Fact]
        public void AFirearmTakenDuringTheColtsReloadFiresAtOnceFromItsOwnMagazine()
        {
            LayPlayer();
            // The Colt has only 2 rounds to load; the carbine already holds 5 in its magazine and
            // 10 more wait in the bag.
            _player.Inventory.QuickSlots[0] = FactoryManager.ItemHolderFactory.GetItem("Colt", 1);
            _player.Inventory.QuickSlots[1] = FactoryManager.ItemHolderFactory.GetItem("Carbine", 1);
            _player.Inventory.QuickSlots[1].Item.CurrentMagazine = 5;
            Give("ColtAmmo", 2);
            Give("CarbineAmmo", 10);
            _player.QuickslotsPanel.Refresh();
            UICamera.Click(_player.QuickslotsPanel.QuickSlots[0].gameObject);
            Engine.Run(0.5f);
            // Half a second after the Colt is taken it is still reloading.
            Assert.True(_player.FireWeaponController.Reloading);
            // Switching to the carbine mid-reload; its shot must come from the carbine's own
            // magazine and not be held up by the Colt's reload.
            UICamera.Click(_player.QuickslotsPanel.QuickSlots[1].gameObject);
            Engine.Run(1.1f);
            _player.AttackButtonClicked(null);
            Engine.Run(2f);
            // The bag's carbine rounds go from 10 to 9 and the label is expected to read "4/5".
            Assert.Equal(9, _player.Inventory.GetAmountResource(typeof(CarabineAmmo)));
            Assert.Equal("4/5", _hud.CurrentAmmoObject.GetComponentInChildren<UILabel>().text);
            Assert.Empty(_errors);
        }

        [Fact]
        public void TheMp44PressedAgainWithinItsIntervalFiresAtItsOwnRate()
        {
            LayPlayer();
            // A full magazine of 30 and 30 more in the bag, so a burst cannot run dry.
            _player.Inventory.QuickSlots[0] = FactoryManager.ItemHolderFactory.GetItem("Mp44", 1);
            _player.Inventory.QuickSlots[0].Item.CurrentMagazine = 30;
            Give("Mp44Ammo", 30);
            _player.QuickslotsPanel.Refresh();
            UICamera.Click(_player.QuickslotsPanel.QuickSlots[0].gameObject);
            Engine.Run(1.1f);
            // Press, one frame, release and press again at once: the second press comes inside the
            // fire interval, and the test expects the weapon's own rate to hold for the rest of
            // the second.
            _player.AttackButtonPressed(null, true);
            Engine.Step();
            _player.AttackButtonPressed(null, false);
            _player.AttackButtonPressed(null, true);
            Engine.Run(0.95f);
            _player.AttackButtonPressed(null, false);
            // A shot every 0.15 s (the 0.12 s interval, in whole frames) for a second: 7.
            Assert.Equal(23, _player.Inventory.GetAmountResource(typeof(Mp44Ammo)));
        }

        [Fact]
        public void AxeSwingPlaysTheWeaponAttackAndPutsWoodInTheBag()
        {
            LayPlayer(true);
            // A hatchet in the first quick slot, taken into the hand by the tap.
            var axe = FactoryManager.ItemHolderFactory.GetItem("Stone Hatchet", 1);
            _player.Inventory.QuickSlots[0] = axe;
            _player.QuickslotsPanel.Refresh();
            UICamera.Click(_player.QuickslotsPanel.QuickSlots[0].gameObject);
            Engine.Run(0.5f);
            // The tree stands 1.5 units ahead, where LayPlayer put the hand's contact trigger.
            var tree = Add<BoxCollider>(new GameObject("Trees"), "Tree");
            tree.transform.position = new Vector3(0, 0, 1.5f);
            var spawner = tree.gameObject.AddComponent<CraftResourceSpawner>();
            spawner.ResourceType = CraftResourceType.Wood;
            spawner.Amount = 10;
            // With minimum and maximum mined amounts both 2, every hit yields exactly 2 wood, so
            // the numbers below do not depend on the random generator.
            spawner.MinMinedAmount = 2;
            spawner.MaxMinedAmount = 2;
            spawner.InitGM(_game);

            _player.AttackButtonClicked(null);
            // The swing must set the weapon's attack trigger on the hands' animator at once.
            Assert.Equal("RightHandAttack1", _player.Hands.Animator.LastTrigger);
            Engine.Run(1f);
            // One second later 2 wood are in the bag and the spawner's amount has gone from 10 to
            // 8.
            Assert.Equal(2, _player.Inventory.GetAmountResource(typeof(WoodResource)));
            Assert.Equal(8, spawner.Amount);
            Assert.Empty(_errors);
        }

        [Fact]
        public void FoundationSnapsToTheGridAndBreakingItRefundsAndFreesItsSquare()
        {
            LayPlayer(true);
            var ground = new GameObject("Ground").AddComponent<TerrainCollider>();
            // The player stands at (9, 1.5, 9) with the camera pitched 45 degrees down at the
            // ground.
            _player.transform.position = new Vector3(9, 1.5f, 9);
            _player.MoveController.CameraPivot.localRotation = Quaternion.Euler(45, 0, 0);
            _player.Inventory.QuickSlots[0] = FactoryManager.ItemHolderFactory.GetItem("Wood Foundation", 2);
            _player.QuickslotsPanel.Refresh();
            UICamera.Click(_player.QuickslotsPanel.QuickSlots[0].gameObject);
            Engine.Step();
            // Taking the foundation into the hand brings up its placement template.
            Assert.NotNull(_player.ConstructionTemplate);

            _player.AttackButtonClicked(null);
            var square = Assert.Single(_game.ConstructionManager.ConstructionSquares);
            // The expected square (8, 8) and centre (10, 2, 10) fit a 4-unit grid whose index is
            // the lower corner of the square, with the centre 2 units further on each axis; one of
            // the 2 foundations is spent.
            Assert.Equal((8, 8), (square.PosX, square.PosZ));
            var foundation = _game.ConstructionManager.SqToContrLink[square];
            Assert.Equal(new Vector3(10, 2, 10), foundation.transform.position);
            Assert.Equal(1, _player.Inventory.QuickSlots[0].Amount);

            // A crowbar hit must remove the foundation, drop one world item of 16 Wood Plank and
            // free the square in both the square list and IsPlaceBusy.
            foundation.Hit(FactoryManager.ItemHolderFactory.GetItem("Crowbar", 1));
            Engine.Step();
            Assert.False(foundation);
            var refund = Object.FindObjectsOfType<WorldItem>().Single();
            Assert.Equal(("Wood Plank", 16), (refund.ItemType, refund.Amount));
            Assert.Empty(_game.ConstructionManager.ConstructionSquares);
            Assert.False(_game.ConstructionManager.IsPlaceBusy(new Vector3(10, 2, 10)));

            // West and south of the origin the square is the one holding the point, as on the east.
            _player.transform.position = new Vector3(-7, 1.5f, -7);
            Engine.Run(1f);
            _player.AttackButtonClicked(null);
            square = Assert.Single(_game.ConstructionManager.ConstructionSquares);
            Assert.Equal((-8, -8), (square.PosX, square.PosZ));
            Assert.Equal(new Vector3(-6, 2, -6), _game.ConstructionManager.SqToContrLink[square].transform.position);
            Assert.True(_game.ConstructionManager.IsPlaceBusy(new Vector3(-6, 2, -6)));
            Assert.Empty(_errors);
        }

        // Another player's constructions, as JsonMessagesManager hands them on: a part of an unknown kind is
        // skipped alone, and a slot freed outside construction mode stays closed to placing.
        [Fact]
        public void AnotherPlayersPartsSkipAnUnknownKindAndKeepTheConstructionMode()
        {
            LayPlayer();
            // The stage template gets an Lwall entry of "Wood", a kind with no part, and a real
            // ceiling.
            var stage = ConstructionSquare.GetStageTemplate();
            stage[ConstructionSquare.Lwall] = "Wood";
            stage[ConstructionSquare.Ceil] = "Wood Ceiling";
            var square = new ConstructionSquareCreateCommand { PosX = 8, PosZ = 8, Height = 2, ItemName = "Wood Foundation", StagesList = new List<Dictionary<string, string>> { stage } };
            var manager = _game.ConstructionManager;
            // Rebuilding from the message must build the ceiling even though the left wall in the
            // same stage is skipped.
            manager.RebuildMapConstructions(new JM_CreateConstructions { Constructions = new List<ConstructionSquareCreateCommand> { square } });
            // Passing the current mode back reapplies it without changing it, so the colliders
            // below reflect the mode the player is actually in.
            _player.EnableConstructionMode(_player.IsConstructionMode);
            var stages = manager.SqToContrLink[manager.GetSquare(8, 8)].StagesControllers;
            Assert.NotNull(stages[0].Ceiling);
            Assert.Null(stages[0].LWall);

            // One upper wall added and then destroyed through the same messages another player's
            // changes arrive in.
            var wall = new List<ConstructionPartChangeCommand> { new ConstructionPartChangeCommand { PosX = 8, PosZ = 8, PartId = (int)ConstructionPartType.UWall, ItemName = "Wood Wall" } };
            manager.AddConstructionPart(new JM_CreateConstructionPart { ConstructionParts = wall });
            Assert.NotNull(stages[0].UWall);
            manager.DestroyConstructionPart(new JM_DestroyConstructionPart { ConstructionParts = wall });
            Engine.Step();
            Assert.Null(stages[0].UWall);
            // Outside construction mode the freed slot keeps its colliders off and CanPlace
            // refuses it.
            Assert.False(stages[0].UWallCollider.enabled || stages[0].LWallCollider.enabled || stages[0].CanPlace(stages[0].UWallCollider));
            Assert.Empty(_errors);
        }

        [Fact]
        public void AnimalsMakeOnlyTheirOwnSoundsAndNoneOnceDead()
        {
            LayPlayer();
            new GameObject("Terrain").AddComponent<Terrain>();
            var habitat = new GameObject("Habitat").AddComponent<AnimalHabitatController>();
            habitat.gameObject.AddComponent<MeshRenderer>();
            habitat.transform.position = new Vector3(100, 0, 100);
            habitat.transform.localScale = new Vector3(10, 1, 10);
            _hud.WorldController = new GameObject("WorldController").AddComponent<WorldController>();
            // Clock near the end of a 2600 cycle, late at night, when night calls are the ones to
            // hear.
            _hud.WorldController._fullCycleTime = 2600f;
            _hud.WorldController._currentCycleTime = 2450f;

            var pig = LayAnimal<Animal>(habitat, "pig");
            // The crocodile has no idle sound of its own.
            var crocodile = LayAnimal<Crocodile>(habitat, null);
            Engine.Step();
            // The pig is killed at once, and over the next 60 s its "pig" sound must not play.
            pig.Hit(1000f);
            Engine.Run(60f);
            Assert.DoesNotContain(pig.AudioSoure.Played, clip => clip.name == "pig");
            // The crocodile must not borrow another animal's night howl.
            Assert.DoesNotContain(crocodile.AudioSoure.Played, clip => clip.name == "wolf_howling");
            Assert.Empty(_errors);

            // A name that the sound manager never registered plays nothing.
            _game.SoundManager.PlaySound("deer_call", pig.AudioSoure);
            Assert.DoesNotContain(pig.AudioSoure.Played, clip => clip.name == "deer_call");
        }

        // A fish that bumps into the lake's floor far from the origin swims on about its own start.
        [Fact]
        public void AFishThatBumpsIntoSomethingSwimsOnAboutItsStart()
        {
            // Far from the origin, just above y = 0, with a rigidbody and a 3-unit swimming range.
            var fish = new GameObject("Fish");
            fish.transform.position = new Vector3(100, 0.1f, 100);
            fish.AddComponent<Rigidbody>();
            fish.AddComponent<FishMovements>().maxDist = 3f;
            Engine.Run(5f);
            // After 5 s the fish must still be within 3.2 of its start, i.e. its range plus a
            // small margin, not pulled back towards the origin.
            Assert.InRange((fish.transform.position - new Vector3(100, 0, 100)).magnitude, 0f, 3.2f);
            Assert.Empty(_errors);
        }

        /// <summary>
        /// Builds an active animal of type T standing at the habitat's centre. It is wired to the
        /// test player and habitat, with fixed health 100, walk speed 1, run speed 3 and the given
        /// idle sound (null for none), and returns it before its first frame has run.
        /// </summary>
        private T LayAnimal<T>(AnimalHabitatController habitat, string idleSound) where T : Animal
        {
            var body = new GameObject(typeof(T).Name);
            body.transform.position = habitat.transform.position;
            body.AddComponent<Animator>();
            var animal = body.AddComponent<T>();
            animal.Player = _player;
            animal.Habitat = habitat;
            animal.AnimalName = typeof(T).Name;
            animal.Health = 100f;
            animal.WalkSpeed = 1f;
            animal.RunSpeed = 3f;
            animal.IdleSound = idleSound;
            animal.AudioSoure = body.AddComponent<AudioSource>();
            return animal;
        }

        /// <summary>
        /// Builds the sleep screen with its root, close, save-and-exit and shop buttons and two
        /// labels, then calls Init with the game manager. The sleep test removes it by the player
        /// waking or by a click on the close button.
        /// </summary>
        private UiSleepView LaySleepView()
        {
            var view = new GameObject("FellAsleepPanel").AddComponent<UiSleepView>();
            view.Root = view.gameObject;
            view.CloseWindowButton = Child(view.gameObject, "CloseButton");
            view.SaveAndExitButton = Child(view.gameObject, "SaveAndExitButton");
            view.OpenShopButton = Child(view.gameObject, "ShopButton");
            view.SaveExitLabel = Add<UILabel>(view.gameObject, "SaveExitLabel");
            view.LeaveProgressLabel = Add<UILabel>(view.gameObject, "LeaveProgressLabel");
            view.Init(_game);
            return view;
        }

        /// <summary>
        /// Adds a stack of the named item to the player's bag. It asserts that Add returned true,
        /// so a full bag fails the test at this call and not at a later count.
        /// </summary>
        private void Give(string item, int amount)
        {
            Assert.True(_player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(item, amount)));
        }

        /// <summary>
        /// Finds the craft slot whose name label shows the item's localized name, including
        /// inactive slots, or returns null when the item has no slot, as for an unlearned recipe.
        /// </summary>
        private CraftSlotController CraftSlot(string item)
        {
            var name = Localization.Get(FactoryManager.ItemBaseFactory.GetItem(item).LocalizedName);
            return _hud.CraftPanel.Grid.GetComponentsInChildren<CraftSlotController>(true).FirstOrDefault(s => s.NameLabel.text == name);
        }

        // The player rig, HUD, craft panel, bag and quick slots, bound as PlayerViewController.Init
        // and PlayerMainHUD.Init bind them; live lets the player's frame loop run.
        private void LayPlayer(bool live = false)
        {
            // The tag lets code that looks the manager up by tag find this object.
            _game = new GameObject("GameManager").AddComponent<GameManager>();
            _game.gameObject.tag = "GameManager";
            // Its Start brings up the outside services, which these rules do not use.
            _game.enabled = false;
            // The managers are added by hand because the manager's own Start stays off; the ones
            // exposed only through non-public setters are stored with Set.
            _game.Analytics = _game.gameObject.AddComponent<AnalyticsSystem>();
            var sound = _game.gameObject.AddComponent<SoundManager>();
            Set(_game, "SoundManager", sound);
            var resources = _game.gameObject.AddComponent<GameResourcesManager>();
            resources.Init(_game);
            Set(_game, "ResourcesManager", resources);
            var constructions = _game.gameObject.AddComponent<ConstructionManager>();
            constructions.Init(_game);
            Set(_game, "ConstructionManager", constructions);

            var body = new GameObject("Player") { tag = "Player" };
            sound.PlayerSoundSource = body.AddComponent<AudioSource>();
            var controls = body.AddComponent<FpsControls>();
            // Movement input stays off; the component only provides the camera pivot that the
            // aiming and weapon holders hang from.
            controls.enabled = false;
            controls.CameraPivot = Add<Camera>(body, "CameraPivot").transform;
            controls.CameraPivot.gameObject.tag = "MainCamera";
            _player = body.AddComponent<PlayerViewController>();
            _player.RainObject = Child(body, "Rain");
            _player.WeaponPlacer = Child(controls.CameraPivot.gameObject, "WeaponPlacer");
            _player.LeftHandPlacer = Child(controls.CameraPivot.gameObject, "LeftHandPlacer");
            _player.DropObjectSpawnPlace = Child(body, "DropPlace");
            _player.ZombieTarget = body.transform;
            // The hand's contact trigger sits 1.5 units in front of the camera, the range at which
            // the axe test places its tree.
            _player.HandWeaponContactPoint = Add<BoxCollider>(controls.CameraPivot.gameObject, "HandContact");
            _player.HandWeaponContactPoint.transform.localPosition = new Vector3(0, 0, 1.5f);
            _player.HandWeaponContactPoint.isTrigger = true;
            var hit = Add<WeaponInteractionPoint>(_player.HandWeaponContactPoint.gameObject, "HitFx");
            hit.BloodFxParticleGen = Add<ParticleSystem>(hit.gameObject, "Blood");
            hit.SawdustFxParticleGen = Add<ParticleSystem>(hit.gameObject, "Sawdust");
            _player.Hands = Add<HandsController>(body, "Hands");
            _player.Hands.Animator = _player.Hands.gameObject.AddComponent<Animator>();
            _player.FishrodController = Add<FishrodController>(body, "Fishrod");
            var fire = Add<FireWeaponController>(controls.CameraPivot.gameObject, "FireWeapons");
            fire.CarbineAnimator = Add<Animator>(fire.gameObject, "Carbine");
            fire.ColtAnimator = Add<Animator>(fire.gameObject, "Colt");
            fire.Mp44Animator = Add<Animator>(fire.gameObject, "Mp44");
            fire.GrenadeAnimator = Add<Animator>(fire.gameObject, "Grenade");
            fire.StenAnimator = Add<Animator>(fire.gameObject, "Sten");
            _player.FireWeaponController = fire;

            // The game and player must point at each other before the HUD and panels are
            // initialised, since those Init calls read the player through the game manager.
            _game.Player = _player;
            Set(_player, "GameManager", _game);
            Set(_player, "MoveController", controls);
            Set(_player, "WeaponInteractionPoint", hit);
            Set(_player, "_playerCamera", controls.CameraPivot.GetComponent<Camera>());
            // The player is set as the multiplayer controller's update listener.
            Set(_player, "LocalMultiplayerController", new MultiplayerController(_game) { UpdateListener = _player });
            // The stats as Character.Init sets them.
            _player.RefillCharacteristic();
            _player.O2Level = 100f;
            _player.RunLevel = 100f;
            Set(_player, "HungerLifeDecSpeed", 0.5f);
            Set(_player, "ThirstLifeDecSpeed", 0.5f);
            Set(_player, "O2LifeDecSpeed", 3f);
            // A fresh bag is bound to the player before the quick slots and bag panel are pointed
            // at it.
            _player.Inventory = new Inventory();
            _player.Inventory.Init(_player);

            var ui = new GameObject("UI Root");
            // HUD widgets that the HUD code expects to exist, each a bare child of the HUD.
            _hud = Child(ui, "MainHud").AddComponent<PlayerMainHUD>();
            _hud.InteractionLabel = Add<UILabel>(_hud.gameObject, "InteractionLabel");
            _hud.InventoryButton = Child(_hud.gameObject, "InventoryButton");
            _hud.InfoLog = Add<InfoLogTextController>(_hud.gameObject, "InfoLog");
            _hud.InfoLog.TextLabel = Add<UILabel>(_hud.InfoLog.gameObject, "Text");
            _hud.InfoLog.WidgetToFade = _hud.InfoLog.TextLabel;
            _hud.GettingResourceView = Add<GettingResourceView>(_hud.gameObject, "GettingResource");
            _hud.GettingResourceView.Icon = Add<UISprite>(_hud.GettingResourceView.gameObject, "Icon");
            _hud.GettingResourceView.AmountLabel = Add<UILabel>(_hud.GettingResourceView.gameObject, "Amount");
            _hud.CurrentAmmoObject = Child(_hud.gameObject, "CurrentAmmo");
            Add<UILabel>(_hud.CurrentAmmoObject, "Label");
            _hud.PlusButton = Child(_hud.gameObject, "Plus");
            _hud.MinusButton = Child(_hud.gameObject, "Minus");
            _hud.OptionsButton = Child(_hud.gameObject, "OptionsButton");
            _hud.StarterPackButton = Child(_hud.gameObject, "StarterPackButton");
            _hud.AttackButton = Child(_hud.gameObject, "AttackButton");
            _hud.JumpButton = Child(_hud.gameObject, "JumpButton");
            _hud.RotateLeftButton = Child(_hud.gameObject, "RotateLeft");
            _hud.RotateRightButton = Child(_hud.gameObject, "RotateRight");
            // The craft controller's progress sprite and animation must be set before its Init.
            _hud.CraftController = Add<CraftController>(_hud.gameObject, "CraftProgress");
            _hud.CraftController.gameObject.AddComponent<Animation>();
            _hud.CraftController.CraftingProgressItem = _hud.CraftController.gameObject.AddComponent<UISprite>();
            _hud.CraftController.Init(_game);
            Set(_player, "MainHud", _hud);

            var quickslots = Add<QuickslotsPanel>(_hud.gameObject, "Quickslots");
            // Five quick slots, indexed 0 to 4, as the tests use them.
            quickslots.QuickSlots = Enumerable.Range(0, 5).Select(i => LayQuickSlot(quickslots.gameObject, i)).ToList();
            quickslots.Init(_game);
            quickslots.SetInventory(_player.Inventory);
            Set(_player, "QuickslotsPanel", quickslots);

            // The craft panel binds to the craft events before the bag panel, as in the game.
            _hud.CraftPanel = LayCraftPanel(_hud.gameObject);
            _hud.CraftPanel.Init(_game);
            _hud.CraftPanel.Init(_player);
            _hud.CraftPanel.Hide();
            var bag = LayInventoryPanel(ui);
            bag.Init(_game);
            bag.SetInventory(_player.Inventory);
            bag.Hide();
            Set(_player, "InventoryPanel", bag);

            // The fire-weapon controller is initialised only now, after the HUD, quick slots and
            // bag exist.
            fire.Init(_game);
            var creator = _game.gameObject.AddComponent<WorldObjectsCreator>();
            creator.Init(_game);
            Set(_game, "WorldObjectsCreator", creator);
            // False keeps the player's frame loop idle, so stats and input stay still unless a
            // test asks for live.
            Set(_player, "_initialized", live);
            Engine.Step();
        }

        /// <summary>
        /// Builds one quick slot with icon, name, amount and a durability bar, named by its index.
        /// </summary>
        private static QuickSlotController LayQuickSlot(GameObject panel, int i)
        {
            var slot = Add<QuickSlotController>(panel, "QuickSlot" + i);
            slot.ItemIcon = Add<UISprite>(slot.gameObject, "Icon");
            slot.ItemNameLabel = Add<UILabel>(slot.gameObject, "Name");
            slot.ItemAmountLabel = Add<UILabel>(slot.gameObject, "Amount");
            slot.DurabilityObject = Child(slot.gameObject, "Durability");
            slot.DurabilityProgress = Add<UISprite>(slot.DurabilityObject, "Progress");
            return slot;
        }

        /// <summary>
        /// Builds the craft panel with a hide collider, grid, scroll view and one button per item
        /// category. Its slot template is kept under the inactive holder with four recipe rows; it
        /// is set as CraftSlotPrefab, and the slots that CraftSlot searches for are the active ones
        /// in the grid.
        /// </summary>
        private CraftPanel LayCraftPanel(GameObject parent)
        {
            var panel = Add<CraftPanel>(parent, "CraftPanel");
            panel.Root = panel.gameObject;
            panel.HideCollider = Add<BoxCollider>(panel.gameObject, "Hider");
            panel.Grid = Add<UIGrid>(panel.gameObject, "Grid");
            panel.ScrollView = Add<UIScrollView>(panel.gameObject, "ScrollView");
            // Makes one category button with its background sprite, named after the category.
            CraftCategoryController Category(ItemCategory category)
            {
                var button = Add<CraftCategoryController>(panel.gameObject, category + "Button");
                button.Category = category;
                button.Background = Add<UISprite>(button.gameObject, "Background");
                return button;
            }
            panel.CommonCategoryButton = Category(ItemCategory.Common);
            panel.WeaponCategoryButton = Category(ItemCategory.Weapon);
            panel.AmmoCategoryButton = Category(ItemCategory.Ammo);
            panel.ToolsCategoryButton = Category(ItemCategory.Tool);
            panel.ResourceCategoryButton = Category(ItemCategory.Resource);
            panel.ClothingCategoryButton = Category(ItemCategory.Сlothing);
            panel.ConstructionCategoryButton = Category(ItemCategory.Construction);
            panel.DecorCategoryButton = Category(ItemCategory.Decor);

            var slot = Add<CraftSlotController>(_prefabs, "CraftSlot");
            slot.gameObject.AddComponent<UIDragScrollView>();
            slot.IconSprite = Add<UISprite>(slot.gameObject, "Icon");
            slot.NameLabel = Add<UILabel>(slot.gameObject, "Name");
            slot.DescriptionLabel = Add<UILabel>(slot.gameObject, "Description");
            slot.AmountLabel = Add<UILabel>(slot.gameObject, "Amount");
            slot.MaxLabel = Add<UILabel>(slot.gameObject, "Max");
            slot.CraftProgressSprite = Add<UISprite>(slot.gameObject, "Progress");
            slot.CraftProgressLabel = Add<UILabel>(slot.gameObject, "Time");
            slot.PlusButton = Child(slot.gameObject, "Plus");
            slot.MinusButton = Child(slot.gameObject, "Minus");
            slot.SpeedUpButton = Child(slot.gameObject, "SpeedUp");
            slot.RecipeItemsGrid = Add<UIGrid>(slot.gameObject, "Recipe");
            slot.ReceipeObjects = new List<GameObject>();
            slot.RecipeLabels = new List<UILabel>();
            slot.RecipeIcons = new List<UISprite>();
            // Four recipe rows, each with an amount label and an icon, kept in matching order in
            // the three lists.
            for (var i = 0; i < 4; i++)
            {
                var row = Child(slot.RecipeItemsGrid.gameObject, "Resource" + i);
                slot.ReceipeObjects.Add(row);
                slot.RecipeLabels.Add(Add<UILabel>(row, "Amount"));
                slot.RecipeIcons.Add(Add<UISprite>(row, "Icon"));
            }
            panel.CraftSlotPrefab = slot.gameObject;
            return panel;
        }

        /// <summary>
        /// Builds the bag panel with its slot grid, its tween and two templates under the inactive
        /// holder, one for a bag slot and one for the move-to-bag panel.
        /// </summary>
        private InventoryPanel LayInventoryPanel(GameObject parent)
        {
            var panel = Add<InventoryPanel>(parent, "InventoryPanel");
            panel.Root = panel.gameObject;
            // Marks the panel as the backpack, the panel whose slot count follows the backpack
            // type in the backpack test.
            panel.IsBackpack = true;
            panel.SlotsGrid = Add<UIGrid>(panel.gameObject, "Slots");
            panel.OpenCraftTweenPosition = panel.gameObject.AddComponent<TweenPosition>();
            var slot = Add<InventorySlotController>(_prefabs, "Slot");
            slot.ItemIcon = Add<UISprite>(slot.gameObject, "Icon");
            slot.ItemNameLabel = Add<UILabel>(slot.gameObject, "Name");
            slot.ItemAmountLabel = Add<UILabel>(slot.gameObject, "Amount");
            panel.SlotItemPrefab = slot.gameObject;
            var move = Add<MoveToInventoryPanel>(_prefabs, "MoveToInventory");
            move.RootObject = move.gameObject;
            panel.MoveToInvPanelPrefab = move.gameObject;
            return panel;
        }

        /// <summary>
        /// Creates an empty named object under parent, keeping its local position at zero; a new
        /// object made under an active parent is itself active.
        /// </summary>
        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// Creates a named child of parent and adds one component of type T to it.
        /// </summary>
        private static T Add<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

        // Sets what the game's own Init would set: a field or property of any visibility.
        private static void Set(object target, string name, object value)
        {
            // DeclaredOnly together with the walk up through BaseType is what reaches private
            // members declared on base classes, which a single lookup on the runtime type would
            // miss.
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // On each type a writable property is tried before a field of the same name, so a
            // property wins if both exist.
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, any);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(target, value);
                    return;
                }
                var field = t.GetField(name, any);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            // Reached only when no type in the chain declares the name, so a renamed member fails
            // at setup instead of silently leaving a reference null.
            throw new MissingMemberException(target.GetType().Name, name);
        }
    }
}
