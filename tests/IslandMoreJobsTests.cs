using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Multiplayer;
using Assets.Scripts.UI.Environment;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // The island's other jobs, played from the start with typed lines: pets, diary and help, photos, multiplayer,
    // the island's objects, the pause menu and the log viewer.
    public class IslandMoreJobsTests : HostTest
    {
        // A new game, the player on the island at its start.
        private static readonly string[] NewGame = { "click NewGameButton", "click YesButton", "wait 6" };

        // Runs forward about ten metres.
        private static readonly string[] RunOn = { "press SprintButton", "wait 1.2", "release SprintButton", "wait 0.3" };

        // A tap on the HUD's Use button: pressed for a frame and let go.
        private static readonly string[] Use = { "press UseButton", "release UseButton", "wait 0.2" };

        private string[] Run(params IEnumerable<string>[] parts) => base.Run(parts.SelectMany(p => p).ToArray());

        // Puts the player two metres before one of the island's objects, facing it, as walking up to it does (they
        // stand along the beach ahead of where the boat lands, the path ahead of the start being the other jobs').
        private static void StandBefore(string name)
        {
            var bounds = GameObject.Find(name.StartsWith("/") ? name : "/Landmarks/" + name).GetComponent<Collider>().bounds;
            Player.transform.position = new Vector3(bounds.center.x, 1, bounds.min.z - 2);
        }

        private static float Distance(Component a, Component b) => Vector3.Distance(a.transform.position, b.transform.position);

        [Fact]
        public void PetFoundInTheBunkerTakesCommandsAndIsCalledBack()
        {
            var screen = Run(NewGame.Append("click LostDog").Append("wait 2"));

            var pets = Player.PetsManager;
            Assert.True(pets.PetUnlocked);
            Assert.Contains("PetsButton/Label: Pet", screen);
            var pet = pets.CurrentPet;
            Assert.InRange(Distance(pet, Player), 0f, 0.5f);

            screen = Run("click PetsButton", "click Sit");
            Assert.Equal("ToEnjoySit", pet.Animator.LastTrigger);
            Assert.DoesNotContain("Sit/Label: Sit", screen);
            Run(RunOn);
            Assert.True(Distance(pet, Player) > 8, "the pet stays sitting while the player runs on");

            screen = Run("click PetsButton", "click RespawnButton");
            Assert.Contains("ConfirmDialogPanel/WarningText: Call the pet back to you?", screen);
            Run("click YesButton");
            Assert.InRange(Distance(pet, Player), 0f, 5f);
            Assert.Equal("Run", pet.Animator.LastTrigger);
            Run("wait 2");
            Assert.InRange(Distance(pet, Player), 0f, 0.5f);
        }

        [Fact]
        public void DeadManSearchedOnceGivesTheCameraAndTheDiaryKeepsTheCluesAndHelpTopics()
        {
            Run(NewGame);
            StandBefore("DeadMan");
            var screen = Run(Use.Append("click SearchButton"));
            Assert.Contains("PlayerMainHUD/AddedToDiaryLabel: Added to the diary", screen);
            Assert.Equal(1, Player.Inventory.Slots.Count(s => s != null && s.Item.Name == "CameraItem"));
            screen = Run("click SearchButton", "wait 0.6");
            Assert.Contains("Root/Nothing: There is nothing here", screen);
            Assert.Equal(1, Player.Inventory.Slots.Count(s => s != null && s.Item.Name == "CameraItem"));
            Run("click CancelButton");

            // The first bag of the game opens the diary; the dead men are in it now, the bunker and the portal not.
            screen = Run("click InventoryButton", "click Menu/DeadMen");
            Assert.Contains("DeadMen/Label: Dead men", screen);
            Assert.DoesNotContain("Bunker/Label: Bunker", screen);
            Assert.Contains("Diary/Description: A strange place. I should look around.", screen);
            screen = Run("click HelpCategory", "click Topics/Fishing");
            Assert.Contains("Pages/FishingPage: Cast a fishing rod or set a fish trap in the water.", screen);
            Assert.DoesNotContain(screen, l => l.StartsWith("Pages/FoodPage:") || l.StartsWith("Diary/Description:"));
        }

        [Fact]
        public void CameraPhotoGoesToTheGalleryAndToFacebookAlsoInALaterGame()
        {
            // A second game after going back to the menu: the first game's manager is gone by then.
            Run(NewGame.Concat(new[] { "click OptionsButton", "click ExitButton", "wait 1" }).Concat(NewGame));
            Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("CameraItem", 1));
            Run("click InventoryButton", "drag Slot_2 QuickSlot1", "click InventoryButton", "click QuickSlot1");

            var screen = Run("click AttackButton");
            Assert.Contains("GalleryButton/Label: To the gallery", screen);
            screen = Run("click GalleryButton", "wait 1");
            Assert.Contains("InfoLog/Text: Saved", screen);
            Assert.Single(Directory.GetFiles(Path.Combine(DataDir, "Survival"), "MyScreenshot_*.png"));

            Run("click AttackButton", "click FacebookButton", "wait 1");
            Assert.Single(Directory.GetFiles(Path.Combine(DataDir, "facebook"), "*_Teldavo_*.png"));
            Assert.Contains(FB.Feeds, f => f.Contains("I survive on the island!") && f.Contains("https://www.facebook.com/photo.php?fbid="));
            Assert.DoesNotContain("GalleryButton/Label: To the gallery", Run("wait 0.1"));
        }

        [Fact]
        public void TwoGamesPlayTogetherTheGuestTakingTheHostsWorldAndEachSeeingWhatTheOtherDropsAndPicksUp()
        {
            // The other game, a second host with its own data folder in the same room: it drops its water, places a
            // wooden foundation at the building site and invites from the HUD's Multiplayer panel.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.Environment["GAME_DATA_DIR"] = Path.Combine(DataDir, "other");
            using var other = Process.Start(start);
            var output = new StringBuilder();
            other.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
            other.BeginOutputReadLine();
            void Other(params string[] lines) => Array.ForEach(lines, other.StandardInput.WriteLine);
            string Shown() { lock (output) return output.ToString(); }
            // Both games play on until the condition holds, for some 30 seconds at most; the other game shows its screen.
            void Until(Func<bool> condition, string mine = "wait 0.2")
            {
                for (var i = 0; i < 100 && !condition(); i++)
                {
                    Other("screen");
                    Run(mine);
                    System.Threading.Thread.Sleep(200);
                }
                Assert.True(condition());
            }
            try
            {
                Other(NewGame.Concat(new[] { "click InventoryButton", "drag Slot_0 DropPlace", "click InventoryButton", "press SprintButton", "wait 21.95",
                    "release SprintButton", "click GetItemFromGroundButton", "wait 0.1", "click GetItemFromGroundButton", "wait 0.1", "click GetItemFromGroundButton",
                    "wait 0.1", "drag Slot_0 QuickSlot1", "click InventoryButton", "click QuickSlot1", "wait 1.1", "click AttackButton", "wait 1",
                    "click MultiplayerButton", "click InviteButton" }).ToArray());

                // This game takes the invitation once it is there, and gets the host's world.
                Run(NewGame.Append("click MultiplayerButton"));
                Until(() => Player.LocalMultiplayerController.LocalMpGameWasStarted, "click ShowInvitesButton");
                Until(() => Player.GetMultiplayerController() != null);
                Assert.Equal(MultiplayerMode.Slave, Player.GameManager.CurrentMultiplayerMode);
                Assert.Contains(WorldObjectsPool.WorldItemsPool.Values, w => w && w.ItemType == "Bottled Water");
                var spawners = WorldObjectsPool.ResourceSpawnersPool.Values.Where(s => s).ToList();
                Assert.Contains(spawners, s => s.ResourceType == CraftResourceType.Wood);
                Assert.Contains(spawners, s => s.ResourceType == CraftResourceType.Stone);
                Assert.Equal(spawners.Count, Object.FindObjectsOfType<CraftResourceSpawner>().Length);
                Assert.Equal("Wood Foundation", Player.GameManager.ConstructionManager.GetSquare(0, 128).ItemName);

                // What one drops shows in the other's world, and what the host picks up goes from both.
                Run("click InventoryButton", "drag Slot_1 DropPlace", "click InventoryButton");
                Until(() => Shown().Contains("InfoLog/Text: Dropped: Coffee"));
                Other("click InventoryButton", "drag Slot_3 DropPlace", "click InventoryButton");
                Until(() => WorldObjectsPool.WorldItemsPool.Values.Any(w => w.ItemType == "Crowbar"));
                Other("wait 1", "click GetItemFromGroundButton");
                Until(() => WorldObjectsPool.WorldItemsPool.Values.All(w => w.ItemType != "Crowbar"));

                // The host's foundation, rebuilt here, takes the bayonet's blow at the building site (its top is above
                // the eyes: the swing goes in a jump).
                Run("press SprintButton", "wait 21.95", "release SprintButton", "click QuickSlot0", "wait 1", "click JumpButton");
                Assert.Contains("InfoLog/Text: Damaged (485/500)", Run("click AttackButton", "wait 1"));
                Other("quit");
                Assert.True(other.WaitForExit(10000));
            }
            finally
            {
                if (!other.HasExited)
                {
                    other.Kill();
                }
            }
        }

        [Fact]
        public void ObjectsOnTheIslandAnswerTheUseButton()
        {
            // The bunker's lock: its panel opens on each use.
            Run(NewGame);
            StandBefore("Bunker/VaultLock");
            var screen = Run(Use);
            Assert.Contains("Root/Title: Combination lock", screen);
            screen = Run("click UnlockButton");
            Assert.Contains("InfoLog/Text: The door is unlocked", screen);
            Assert.DoesNotContain("Root/Title: Combination lock", screen);
            Assert.Contains("Root/Title: Combination lock", Run(Use));
            Run("click CloseButton");

            // A slot machine from the bag, put down on open ground from a quick slot: a spin costs ten caps.
            PlayerCaps.WriteCaps(40);
            Player.transform.position = new Vector3(-10, 1, -10);
            Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("SlotMachine", 1));
            Run("click InventoryButton", "drag Slot_2 QuickSlot1", "click InventoryButton", "click QuickSlot1", "click AttackButton", "wait 1");
            screen = Run(Use);
            Assert.Contains("Root/Balance: 40", screen);
            var panel = Object.FindObjectOfType<SlotMachinePanel>();
            screen = Run("click SpinButton");
            Assert.True(panel.Spinning);
            Assert.Contains("Root/Balance: 30", screen);
            Run("wait 2.5");
            Assert.False(panel.Spinning);
            Assert.Contains(PlayerCaps.GetCaps(), new[] { 30, 130 });
            Assert.Contains("Root/Balance: " + PlayerCaps.GetCaps(), Run("wait 0.1"));
            Assert.DoesNotContain(Run(Use), l => l.StartsWith("Root/Balance"));
            var caps = PlayerCaps.GetCaps();

            // The wrecked helicopter has no fuel, and it goes into the diary.
            StandBefore("HelicopterWreck");
            screen = Run(Use);
            Assert.Contains("InfoLog/Text: There is no fuel", screen);
            Assert.True(Assets.Scripts.PlayerPrefbsManager.IsTrue("DiaryHelicopter"));

            // Innos asks for a sacrifice in real money: refused here, and nothing changes.
            StandBefore("/Camp/InnosShrine");
            screen = Run(Use.Append("click SacrificeButton"));
            Assert.Contains("SacrificeButton/Label: Make a sacrifice", screen);
            Assert.Equal(caps, PlayerCaps.GetCaps());
            Run("click CancelButton");
        }

        [Fact]
        public void BlowsBreakPropsAndACupboardGivesBackPartOfItsPlanks()
        {
            // The bayonet the game starts with, in the hands, against the old cupboard by the path.
            Run(NewGame.Append("click QuickSlot0"));
            StandBefore("OldCupboard");
            var screen = Run("click AttackButton", "wait 1");
            Assert.Contains("InfoLog/Text: Damaged (85/100)", screen);
            for (var i = 0; i < 6; i++)
            {
                Run("click AttackButton", "wait 1");
            }
            Assert.Null(GameObject.Find("/Landmarks/OldCupboard"));
            var planks = Object.FindObjectsOfType<WorldItem>().Single(w => w.ItemType == "Wood Plank");
            Assert.Equal((18, -45f, 26f), (planks.Amount, planks.transform.position.x, planks.transform.position.z));

            // A fence from the bag, put down and hit: it stands a long time.
            Player.transform.position = new Vector3(-10, 1, -10);
            Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("Fence", 1));
            Run("click InventoryButton", "drag Slot_2 QuickSlot1", "click InventoryButton", "click QuickSlot1", "wait 1", "click AttackButton", "wait 1");
            Assert.NotNull(Object.FindObjectOfType<FenceDestructible>());
            screen = Run("click QuickSlot0", "wait 1", "click AttackButton", "wait 1");
            Assert.Contains("InfoLog/Text: Damaged (1985/2000)", screen);
        }

        [Fact]
        public void ShelterCraftedFromTheSuppliesIsPutDownAndBrokenByBlows()
        {
            // The wood and the cloth lying at the start make a shelter, put down ahead from a quick slot.
            Run(NewGame, Enumerable.Repeat(new[] { "click GetItemFromGroundButton", "wait 0.2" }, 7).SelectMany(l => l));
            Run("click CraftButton", "click Construction", "click CraftSlot#1", "wait 61", "click CraftButton",
                "drag Slot_2 QuickSlot1", "click InventoryButton", "click QuickSlot1", "wait 1", "click AttackButton", "wait 1");
            var shelter = Object.FindObjectOfType<ShelterInteractive>();
            Assert.Contains("InfoLog/Text: Damaged (485/500)", Run("click QuickSlot0", "wait 1", "click AttackButton", "wait 1"));
            for (var i = 0; i < 33; i++)
            {
                Run("click AttackButton", "wait 1");
            }
            Assert.NotNull(shelter);
            Assert.False(shelter);
        }

        [Fact]
        public void PauseMenuSavesToTheCloudShowsAchievementsOpensShopAndChestsAndRespawns()
        {
            Run(NewGame);
            var screen = Run("click OptionsButton", "click SaveCloudButton");
            Assert.DoesNotContain("SaveCloudButton/Label: Save to the cloud", screen);
            var cloud = Player.GameManager.GooglePlayServicesController;
            var loaded = false;
            cloud.LoadGame(ok => loaded = ok);
            Assert.True(loaded);
            Assert.Equal(PlayerPrefs.GetString("Save01"), SaveLoadManager.GetString(cloud.SaveData));

            // The achievements the play reached show in the Play Games window (its log here).
            Achievements.IncrementLumberjack(3);
            Run("click OptionsButton", "click AchievementsButton");
            Assert.Contains(Object.FindObjectOfType<Reporter>().Shown, l => l.StartsWith("[Log] Achievement ") && l.EndsWith(": 3 steps, 0%"));

            screen = Run("click ShopButton");
            Assert.Contains("IngameShopPanel/CurrentBalance: 0", screen);
            Run("click IngameShopPanel/CloseButton", "click CloseWindowButton");

            screen = Run("click OptionsButton", "click ChestsButton");
            Assert.Contains("Open/Price: 500", screen);
            Assert.DoesNotContain("ChestsButton/Label: Chests", screen);
            Run("click ChestsPanel/Root/CancelButton");

            // Respawn takes the player back to the start, once in two minutes.
            Run(RunOn);
            Assert.True(Player.transform.position.z > 5);
            Run("click OptionsButton", "click RespawnButton");
            Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
            Run(RunOn);
            screen = Run("click OptionsButton", "click RespawnButton");
            Assert.Contains(screen, l => l.StartsWith("InfoLog/Text: Next respawn less in "));
            Assert.True(Player.transform.position.z > 5);
        }

        [Fact]
        public void LogViewerFromTheMenuSceneShowsTheIslandsLogToo()
        {
            var reporter = Object.FindObjectOfType<Reporter>();
            Assert.NotNull(reporter.GetComponent<ReporterGUI>());
            Run(NewGame.Concat(new[] { "click OptionsButton", "click ExitButton", "wait 1" }));

            Assert.Same(reporter, Object.FindObjectsOfType<Reporter>().Single());
            Run("log");
            var log = Output.ToString().Split(Environment.NewLine);
            var shown = log.SkipWhile(l => !l.StartsWith("Log viewer (")).Skip(1).ToArray();
            Assert.Contains("[Log] Analytics: screen GameStart", shown);
            Assert.Equal(2, shown.Count(l => l == "[Log] Analytics: session started"));
        }
    }
}
