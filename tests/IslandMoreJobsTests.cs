using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Multiplayer;
using Assets.Scripts.Multiplayer.JsonMessages;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;
using Assets.Scripts.UI.Environment;
using GooglePlayGames;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // The island's other jobs, played from the start with typed lines: pets, diary and help, photos, multiplayer,
    // the island's objects, the pause menu and the log viewer.
    public class IslandMoreJobsTests : EngineTest, IDisposable
    {
        private readonly StringWriter _output = new StringWriter();
        private readonly GameHost _game;
        private readonly List<Exception> _exceptions = new List<Exception>();

        // A new game, the player on the island at its start.
        private static readonly string[] NewGame = { "click NewGameButton", "click YesButton", "wait 6" };

        // Runs forward about ten metres.
        private static readonly string[] RunOn = { "press SprintButton", "wait 1.2", "release SprintButton", "wait 0.3" };

        // A tap on the HUD's Use button: pressed for a frame and let go.
        private static readonly string[] Use = { "press UseButton", "release UseButton", "wait 0.2" };

        public IslandMoreJobsTests()
        {
            Engine.ScriptException += _exceptions.Add;
            _game = new GameHost(_output);
            _game.Start();
        }

        void IDisposable.Dispose()
        {
            Engine.ScriptException -= _exceptions.Add;
            Dispose();
        }

        // Plays the lines; a script exception at any point, or a tap on nothing shown, fails the test.
        private string[] Run(params string[] lines)
        {
            foreach (var line in lines)
            {
                _game.Execute(line);
            }
            Assert.Empty(_exceptions);
            Assert.DoesNotContain("nothing shown is called", _output.ToString());
            return _game.Screen();
        }

        private string[] Run(params IEnumerable<string>[] parts) => Run(parts.SelectMany(p => p).ToArray());

        private static PlayerViewController Player => GameObject.FindWithTag("Player").GetComponent<PlayerViewController>();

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

        // What the other player's game sends: a message object as JSON, after its kind.
        private static byte[] Message(object message) =>
            new[] { (byte)'J' }.Concat(Encoding.UTF8.GetBytes(fastJSON.JSON.Instance.ToJSON(message))).ToArray();

        private static List<Dictionary<string, object>> Sent() =>
            PlayGamesPlatform.Instance.RealTime.Sent.Where(m => m[0] == 'J')
                .Select(m => (Dictionary<string, object>)fastJSON.JSON.Instance.Parse(Encoding.UTF8.GetString(m, 1, m.Length - 1)))
                .ToList();

        [Fact]
        public void InvitedPlayerTakesTheHostsWorldAndSendsWhatHeDoesAndALaterHostSendsOnlyItsOwnWorld()
        {
            // Taking an invitation makes this game the other player of a match.
            var screen = Run(NewGame.Concat(new[] { "click MultiplayerButton", "click ShowInvitesButton" }));
            Assert.DoesNotContain("ShowInvitesButton/Label: Invitations", screen);
            Assert.Equal(MultiplayerMode.Slave, Player.GameManager.CurrentMultiplayerMode);
            Assert.True(Player.LocalMultiplayerController.LocalMpGameWasStarted);

            // The host's world: a stone, a tree and a stone foundation, the constructions last.
            var room = PlayGamesPlatform.Instance.RealTime;
            room.Join("host");
            room.Receive("host", Message(new JM_CreateWorldItem { CurrentFreeId = 8, Items = new List<WorldItemCreateCommand>
            {
                new WorldItemCreateCommand { ItemId = "Stone", ItemAmount = 4, GlobalItemId = 7, Durability = -1, PosX = -10, PosY = 0.25f, PosZ = -8.5f }
            } }));
            room.Receive("host", Message(new JM_CreateResourceSpawner { CurrentFreeId = 4, Items = new List<ResourceSpawnerCreateCommand>
            {
                new ResourceSpawnerCreateCommand { GlobalItemId = 3, PrefabName = "ResourceWoods", ResourceType = (int)CraftResourceType.Wood, Amount = 5,
                    MinMinedAmount = 1, MaxMinedAmount = 3, StepMining = true, SelfDestroyWhenEmpty = true, PosX = -10, PosZ = 10, RotY = 90 }
            } }));
            Assert.Null(Player.GetMultiplayerController());
            room.Receive("host", Message(new JM_CreateConstructions { Constructions = new List<ConstructionSquareCreateCommand>
            {
                new ConstructionSquareCreateCommand { PosX = -8, PosZ = -8, Height = 1, IslandName = "SmallIsland", ItemName = "Stone Foundation",
                    StagesList = new List<Dictionary<string, string>>() }
            } }));
            Assert.NotNull(Player.GetMultiplayerController());

            var stone = WorldObjectsPool.WorldItemsPool[7];
            Assert.Equal(("Stone", 4), (stone.ItemType, stone.Amount));
            var tree = WorldObjectsPool.ResourceSpawnersPool[3];
            Assert.Equal((CraftResourceType.Wood, 5, new Vector3(-10, 0, 10)), (tree.ResourceType, tree.Amount, tree.transform.position));
            Assert.Equal("Stone Foundation", Player.GameManager.ConstructionManager.GetSquare(-8, -8).ItemName);
            Assert.Single(Object.FindObjectsOfType<ConstructionFoundationController>(), f => f.name.StartsWith("StoneFoundation"));

            // The player picks up the host's stone by his feet and drops the water: both go to the host.
            Player.transform.position = new Vector3(-10, 1, -10);
            Run("wait 0.5", "click GetItemFromGroundButton", "click InventoryButton", "drag Slot_0 DropPlace", "click InventoryButton");
            Assert.Equal(4, Player.Inventory.GetAmountResource(typeof(Assets.Scripts.Models.Items.Resource.StoneResource)));
            var sent = Sent();
            Assert.Contains(sent, m => (string)m["MessageType"] == "JM_RemoveWorldItem" && ((List<object>)m["ItemIds"]).Cast<long>().SequenceEqual(new[] { 7L }));
            var drop = sent.Single(m => (string)m["MessageType"] == "JM_CreateWorldItem");
            var dropped = (Dictionary<string, object>)((List<object>)drop["Items"]).Single();
            Assert.Equal(("Bottled Water", 1L), ((string)dropped["ItemId"], (long)dropped["ItemAmount"]));
            var water = Object.FindObjectsOfType<WorldItem>().Single(w => w.ItemType == "Bottled Water");

            // The host takes the water and pulls the foundation down.
            room.Receive("host", Message(new JM_RemoveWorldItem { ItemIds = new List<int> { water.GlobalId } }));
            room.Receive("host", Message(new JM_DestroyConstructions { Constructions = new List<ConstructionSquareDestroyCommand>
            {
                new ConstructionSquareDestroyCommand { PosX = -8, PosZ = -8 }
            } }));
            Run("wait 0.1");
            Assert.DoesNotContain(Object.FindObjectsOfType<WorldItem>(), w => w.ItemType == "Bottled Water");
            Assert.Empty(Object.FindObjectsOfType<ConstructionFoundationController>());

            // A new game from the menu invites: as the host it sends its world, this island's trees and rocks and
            // nothing of the match before.
            screen = Run(new[] { "click OptionsButton", "click ExitButton", "wait 1" }.Concat(NewGame).Concat(new[] { "click MultiplayerButton", "click InviteButton" }));
            Assert.DoesNotContain("InviteButton/Label: Invite players", screen);
            Assert.Equal(MultiplayerMode.Host, Player.GameManager.CurrentMultiplayerMode);
            var world = Sent();
            Assert.Equal(new[] { "JM_CreateWorldItem", "JM_CreateResourceSpawner", "JM_CreateConstructions" }, world.Select(m => (string)m["MessageType"]));
            Assert.Empty((List<object>)world[0]["Items"]);
            Assert.Equal(WorldObjectsPool.ResourceSpawnersPool.Values.Count(s => s != null), ((List<object>)world[1]["Items"]).Count);
            Assert.Empty((List<object>)world[2]["Constructions"]);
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
            var log = _output.ToString().Split(Environment.NewLine);
            var shown = log.SkipWhile(l => !l.StartsWith("Log viewer (")).Skip(1).ToArray();
            Assert.Contains("[Log] Analytics: screen GameStart", shown);
            Assert.Equal(2, shown.Count(l => l == "[Log] Analytics: session started"));
        }
    }
}
