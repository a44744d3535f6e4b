/*
 * Boots a game manager with its display, resources, construction and world-object managers and a
 * wired player inside a loaded island scene, then drives furnaces, chests, pens, bags, saves,
 * multiplayer messages, help and shop screens, and fish traps through clicks, reflection and
 * played frames. xUnit builds a new instance for each test, so every test starts from the scene
 * the constructor lays. Make wires a component the way the editor would by filling its empty
 * public fields with child objects, and Set and Get reach non-public members by walking the type
 * chain. Prefabs sit under an inactive root, so they stay idle until cloned. Run plays frames and
 * fails on any script exception raised during them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items.Construction;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.Pets;
using Assets.Scripts.Multiplayer;
using Assets.Scripts.Multiplayer.JsonMessages;
using Assets.Scripts.UI.Craft;
using Assets.Scripts.UI.Environment;
using Assets.Scripts.UI.HUD;
using Assets.Scripts.UI.InventoryControllers;
using Assets.Scripts.UI.Menu;
using Assets.Scripts.UI.Pets;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // The island's objects on a game manager booted as the menu scene boots it, with the managers and the
    // player that GameManager.OnStartGame lays; each test adds the views its objects need.
    public class IslandObjectsTests : EngineTest
    {
        /// <summary>
        /// Inactive root for prefabs; anything parented here is inactive in the hierarchy, so its
        /// scripts do not update, while clones made from it outside start active.
        /// </summary>
        private readonly GameObject _prefabs;
        private readonly GameManager _game;
        private readonly PlayerViewController _player;

        /// <summary>
        /// The order matters: the level is loaded first, then the managers are created, then the
        /// player, because several Init calls and setters take objects made on earlier lines.
        /// </summary>
        public IslandObjectsTests()
        {
            Engine.SceneBuilder = null;
            Application.LoadLevel("SmallIsland");
            // Application.LoadLevel takes effect on a later frame, and a scene load destroys
            // ordinary objects, so one step is played before anything below is created.
            Engine.Step();
            _prefabs = new GameObject("Prefabs");
            // Deactivated before any child is added, so prefabs parented here never run Awake or
            // Update themselves.
            _prefabs.SetActive(false);
            new GameObject("UI Root").AddComponent<UIRoot>();
            new GameObject("Terrain").AddComponent<Terrain>();

            var managerObject = new GameObject("GameManager") { tag = "GameManager" };
            _game = managerObject.AddComponent<GameManager>();
            _game.IapManager = managerObject.AddComponent<IapStoreManager>();
            // Frames are played here so the manager and the store manager finish their own
            // start-up before the managers below receive the manager through Init.
            Run(0.05f);
            var display = managerObject.AddComponent<DisplayManager>();
            display.Init(_game);
            // Set reaches non-public setters and fields, so each manager is assigned the same way,
            // whatever access its member has.
            Set(_game, "DisplayManager", display);
            var resources = managerObject.AddComponent<GameResourcesManager>();
            resources.Init(_game);
            Set(_game, "ResourcesManager", resources);
            var constructions = managerObject.AddComponent<ConstructionManager>();
            constructions.Init(_game);
            Set(_game, "ConstructionManager", constructions);

            _player = Make<PlayerViewController>(null, "Player");
            _player.tag = "Player";
            _player.gameObject.AddComponent<AudioSource>();
            Set(_player, "GameManager", _game);
            // The controller reports updates back to this player through UpdateListener.
            Set(_player, "LocalMultiplayerController", new MultiplayerController(_game) { UpdateListener = _player });
            var hud = Make<PlayerMainHUD>();
            Set(_player, "MainHud", hud);
            // The craft panel closed, with nothing learned yet; the world clock stopped.
            var craft = Make<CraftPanel>(null, null, typeof(CraftCategoryController));
            craft.Root = craft.gameObject;
            Set(craft, "_learnedRecipes", new List<string>());
            // Make leaves the object active, so its Awake has already run with the fields above;
            // deactivating it afterwards keeps the panel closed.
            craft.gameObject.SetActive(false);
            hud.CraftPanel = craft;
            // Parented under the inactive prefab root, so the world controller's scripts never
            // update, which is what keeps the clock stopped.
            hud.WorldController = Make<WorldController>(_prefabs);
            Set(_player, "InventoryPanel", Make<InventoryPanel>());
            _player.PetsManager = Make<PetsManager>();
            _player.Inventory = new Inventory();
            // The inventory is bound to this player before the manager is given the player on the
            // next line.
            _player.Inventory.Init(_player);
            _game.Player = _player;
            // Sounds are played on the player's AudioSource, and Played counts the clips on that
            // same source.
            _game.SoundManager.PlayerSoundSource = _player.GetComponent<AudioSource>();
            var creator = managerObject.AddComponent<WorldObjectsCreator>();
            creator.Init(_game);
            Set(_game, "WorldObjectsCreator", creator);
            Set(_game, "GroundPlacedItemsController", new GameObject("GroundPlacedItemsController").AddComponent<GroundPlacedItemsController>());
        }

        // Plays frames; a script exception in them fails the test.
        private static void Run(float seconds)
        {
            // Exceptions are collected instead of thrown, so the frames run to their end and the
            // assert afterwards reports every failure together.
            var errors = new List<Exception>();
            // Held in a local so the delegate that is subscribed is the same one removed in
            // finally.
            Action<Exception> add = errors.Add;
            Engine.ScriptException += add;
            try
            {
                Engine.Run(seconds);
            }
            finally
            {
                // Removed in finally, so a failing run does not leave a handler on the shared
                // event that would collect errors from later tests.
                Engine.ScriptException -= add;
            }
            Assert.Empty(errors);
        }

        /// <summary>
        /// Assigns a member by name, searching the most derived type first and then each base type.
        /// DeclaredOnly is used because reflection does not return private members of base types
        /// otherwise; at each level a property wins over a field. Example: Set(_player,
        /// "GameManager", _game) stops at the first level that declares GameManager. A name found
        /// on no level throws MissingMemberException.
        /// </summary>
        private static void Set(object target, string name, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var property = t.GetProperty(name, all);
                if (property != null)
                {
                    property.SetValue(target, value);
                    return;
                }
                var field = t.GetField(name, all);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        /// <summary>
        /// Reads a non-public instance field by name up the type chain, as Set does, but it reads
        /// fields only and no properties; the cast throws if the field holds something other than
        /// T.
        /// </summary>
        private static T Get<T>(object target, string name)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        /// <summary>
        /// Typed shortcut for the Make below, with the same parent, name and also rules.
        /// </summary>
        private static T Make<T>(GameObject parent = null, string name = null, params Type[] also) where T : Component =>
            (T)Make(typeof(T), parent, name, also);

        // An object with a component as the editor wires it: each empty field of the game's own that takes
        // an object, a widget or a collider (or a script of the types in also, wired alike) gets a child of
        // the field's name, each list an empty one.
        private static Component Make(Type componentType, GameObject parent, string name, Type[] also)
        {
            var go = new GameObject(name ?? componentType.Name);
            // Created inactive so AddComponent does not run Awake before the fields are wired;
            // activation at the end runs it with them in place.
            go.SetActive(false);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            var component = go.AddComponent(componentType);
            // Walks from the component's own type up through its bases while they belong to the
            // game's assembly, so engine base classes such as MonoBehaviour add no fields. Only
            // public instance fields are considered.
            for (var t = componentType; t.Assembly == typeof(GameManager).Assembly; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    var type = field.FieldType;
                    // Fields that already hold a value, for example from a field initializer, are
                    // kept as they are.
                    if (field.GetValue(component) != null)
                    {
                        continue;
                    }
                    if (type == typeof(GameObject))
                    {
                        var child = new GameObject(field.Name);
                        child.transform.SetParent(go.transform, false);
                        field.SetValue(component, child);
                    }
                    else if (typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract)
                    {
                        var child = new GameObject(field.Name);
                        child.transform.SetParent(go.transform, false);
                        // Every GameObject already has a Transform and cannot take a second one,
                        // so a Transform field gets the child's own transform.
                        field.SetValue(component, type == typeof(Transform) ? child.transform : child.AddComponent(type));
                    }
                    else if (also.Contains(type))
                    {
                        // Listed script types are built by the same rules, nested under this
                        // object, with the same also list passed down.
                        field.SetValue(component, Make(type, go, field.Name, also));
                    }
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        // A List<> field gets an empty list, so code that adds to it or counts it
                        // finds a list rather than null.
                        field.SetValue(component, Activator.CreateInstance(type));
                    }
                }
            }
            // Under an inactive parent such as the prefab root the object stays inactive in the
            // hierarchy even after this call.
            go.SetActive(true);
            return component;
        }

        // A prefab: kept out of the running scene until the game clones it.
        private T Prefab<T>() where T : Component => Make<T>(_prefabs);

        // A panel of inventory slots with the dialog that moves part of a stack.
        private T SlotsPanelPrefab<T>(int slots) where T : InventoryPanel
        {
            // The panel is its own Root, and the slot and move-dialog prefabs are separate prefabs
            // rather than children of the panel.
            var panel = Prefab<T>();
            panel.Root = panel.gameObject;
            panel.SlotsCount = slots;
            panel.SlotItemPrefab = Prefab<InventorySlotController>().gameObject;
            panel.MoveToInvPanelPrefab = Prefab<MoveToInventoryPanel>().gameObject;
            return panel;
        }

        // The panel of a furnace, lamp or well.
        private GameObject ConvertPanelPrefab(int inputSlots, int outputSlots)
        {
            // inputSlots becomes the panel's SlotsCount; the outputs are set next.
            var panel = SlotsPanelPrefab<ItemConvertPanel>(inputSlots);
            panel.OutputSlotsCount = outputSlots;
            return panel.gameObject;
        }

        // What a tap on the button runs (the panels here are not shown on a screen).
        private static void Click(GameObject button) => UIEventListener.Get(button).onClick(button);

        private static ItemHolder Item(string name, int amount) => FactoryManager.ItemHolderFactory.GetItem(name, amount);

        private static InventoryBase Inventory(params ItemHolder[] items)
        {
            // At least one slot, so an empty call still yields a usable inventory; each item is
            // added in order.
            var inventory = new InventoryBase { MaxSlotsAmount = Math.Max(1, items.Length) };
            // Initialized with no owner, because these inventories belong to no player.
            inventory.Init(null);
            foreach (var item in items)
            {
                inventory.Add(item);
            }
            return inventory;
        }

        [Fact]
        public void ConvertersKeepTheInventoriesASaveGivesThemBeforeTheyStartAndSkipAListOfOne()
        {
            var furnace = Make<FurnaceInteractive>();
            furnace.FurnacePanelPrefab = ConvertPanelPrefab(4, 4);
            var lamp = Make<OilLampInteractive>();
            lamp.PanelPrefab = ConvertPanelPrefab(2, 2);
            var well = Make<WellInteractive>();
            well.WellPanelPrefab = ConvertPanelPrefab(1, 1);
            // All three share the IInventoryThing calls, so one loop checks them alike.
            var things = new IInventoryThing[] { furnace, lamp, well };
            // As GroundPlacedItemsController lays a saved object: its inventories come before its Start.
            foreach (var thing in things)
            {
                thing.SetInventoryList(new List<InventoryBase> { Inventory(Item("Wood", 5)), Inventory(Item("Meat Grilled", 2)) });
                var restored = thing.GetInventoryList();
                // A second list arriving before Start, here a list of only one inventory, is
                // expected to change nothing: the assert compares against the list read after the
                // first call.
                thing.SetInventoryList(new List<InventoryBase> { Inventory(Item("Stone", 1)) });
                Assert.Equal(restored, thing.GetInventoryList());
            }
            // Start runs here, and afterwards the saved amounts are expected to be kept rather
            // than replaced.
            Run(0.05f);
            foreach (var thing in things)
            {
                var inventories = thing.GetInventoryList();
                Assert.Equal(5, inventories[0].Slots[0].Amount);
                Assert.Equal(2, inventories[1].Slots[0].Amount);
            }
            // The furnace's source inventory is expected to take its slot count from the panel's
            // four input slots.
            Assert.Equal(4, furnace.SourceInventory.Slots.Count);
        }

        [Fact]
        public void ChestsCostFiveHundredCapsAndEveryRewardSetCanBeWon()
        {
            var chests = Make<ChestsPanel>();
            chests.Root = chests.gameObject;
            chests.ItemPrefab = Prefab<ChestItem>().gameObject;
            chests.Init(_game);
            // 500 * 100 = 50000 caps, and the final assert expects exactly zero, so the hundred
            // passes must spend the whole balance and no more.
            PlayerCaps.WriteCaps(500 * 100);
            // A fixed seed makes the reward draws repeat from run to run, so the Contains checks
            // below are repeatable.
            UnityEngine.Random.InitState(1);
            var won = new HashSet<string>();
            for (var i = 0; i < 100; i++)
            {
                Click(chests.OpenChestButton);
                // Rewards are read before the bag is emptied, and the rewards of the second click
                // are read on the next pass.
                won.UnionWith(_player.Inventory.Slots.Where(s => s != null).Select(s => s.Item.Name));
                // The bag is reset to twelve empty slots so every reward has room.
                _player.Inventory.Slots = new List<ItemHolder>(new ItemHolder[12]);
                Click(chests.OpenChestButton);
            }
            Assert.Equal(0, PlayerCaps.GetCaps());
            Assert.Contains("Colt", won);
            Assert.Contains("Mp44", won);
        }

        [Fact]
        public void GetAllTakesWhatFitsAndLeavesTheRestInTheBox()
        {
            // The panel is shown, then initialized, then given the box, the same order
            // BagWithDiary uses.
            var panel = (InventoryBoxPanel)_game.DisplayManager.ShowView(SlotsPanelPrefab<InventoryBoxPanel>(3).gameObject);
            panel.Init(_game);
            var box = new InventoryBase { MaxSlotsAmount = 3 };
            box.Init(null);
            box.Add(Item("Meat", 4));
            box.Add(Item("Bow", 1));
            box.Add(Item("Stone Hatchet", 1));
            panel.SetInventory(box);
            // Eleven single Colts fill the bag; the asserts expect the four meat to move while the
            // bow and the hatchet, which do not fit, stay in slots 1 and 2.
            for (var i = 0; i < 11; i++)
            {
                _player.Inventory.Add(Item("Colt", 1));
            }

            Click(panel.GetAllButton);
            // Fully qualified, which selects the Meat item type from the Food namespace.
            Assert.Equal(4, _player.Inventory.GetAmountResource(typeof(Assets.Scripts.Models.Items.Food.Meat)));
            Assert.Null(box.Slots[0]);
            Assert.Equal("Bow", box.Slots[1].Item.Name);
            Assert.Equal("Stone Hatchet", box.Slots[2].Item.Name);
        }

        [Fact]
        public void PenCellsShowTheirPigsCountAndEachPigsOwnAge()
        {
            var panelPrefab = Prefab<FarmPanel>();
            panelPrefab.Root = panelPrefab.gameObject;
            panelPrefab.FarmItemPrefab = Prefab<FarmItem>().gameObject;
            // Three pen cells are placed inside the panel prefab, so the panel the farm clones
            // already holds them.
            panelPrefab.CurrentItems = Enumerable.Range(0, 3).Select(i => Make<FarmItem>(panelPrefab.gameObject, "Cell" + i)).ToList();
            var farm = Make<FarmInteractive>();
            farm.PanelPrefab = panelPrefab.gameObject;
            // Frames are played so the farm's Start runs and creates its panel from the prefab.
            Run(0.05f);
            // The farm keeps its panel in a private field, which Get reads.
            var panel = Get<FarmPanel>(farm, "_panel");
            // Puts the given number of pigs in the bag, opens the farm, places one pig per click,
            // then closes the farm.
            void Place(int pigs)
            {
                for (var i = 0; i < pigs; i++)
                {
                    _player.Inventory.Add(Item("Pig", 1));
                }
                farm.Use();
                // Each pig was added singly, so every cell of the available grid is expected to
                // show an amount of one.
                Assert.All(panel.AvailableFarmGrid.GetComponentsInChildren<FarmItem>(), cell => Assert.Equal("1", cell.AmountLabel.text));
                for (var i = 0; i < pigs; i++)
                {
                    Click(panel.PlaceButton);
                    // Two seconds between placements make the pigs' ages differ, which the age
                    // check at the end relies on.
                    Run(2);
                }
                farm.Use();
            }

            Place(3);
            // The pigs in the first two pens die; two younger ones take their places.
            foreach (var slot in farm.Inventory.Slots.Take(2).ToList())
            {
                // Single throws unless exactly one Pig in the scene carries this slot's item;
                // Hit(100) kills it.
                Object.FindObjectsOfType<Pig>().Single(p => p.ItemModel == slot).Hit(100);
            }
            Place(2);
            for (var i = 0; i < 3; i++)
            {
                var pig = farm.Inventory.Slots[i].Item;
                // The fill is the used share of the pig's durability: with a durability of 100 and
                // 40 left, 1 − 40/100 gives 0.6, compared to three decimals.
                Assert.Equal(1f - (float)pig.CurrentDurability / pig.Durability, panel.CurrentItems[i].AgeSprite.fillAmount, 3);
            }
        }

        // The player's bag with its diary, and the equipment panel beside it.
        private InventoryPanel BagWithDiary()
        {
            // Twelve slots, with the diary nested inside the bag prefab.
            var prefab = SlotsPanelPrefab<InventoryPanel>(12);
            prefab.DiaryPanel = Make<DiaryPanel>(prefab.gameObject);
            var bag = (InventoryPanel)_game.DisplayManager.ShowView(prefab.gameObject);
            bag.Init(_game);
            bag.SetInventory(_player.Inventory);
            // Hidden after setup, so the diary test can check that the bag opens by itself.
            bag.Hide();
            Set(_player, "InventoryPanel", bag);
            var equipment = Make<EquipmentPanel>();
            Set(equipment, "GameManager", _game);
            Set(_player, "EquipmentPanel", equipment);
            return bag;
        }

        /// <summary>
        /// Counts the clips with this name that the player's source has played; null entries are
        /// skipped.
        /// </summary>
        private int Played(string sound) => _player.GetComponent<AudioSource>().Played.Count(c => c != null && c.name == sound);

        [Fact]
        public void OnANewGameTheDiaryOpensByItselfOnceAndEachCloseSoundsOnce()
        {
            // Cleared stored preferences make this a new game.
            Assets.Scripts.PlayerPrefbsManager.Clear();
            var bag = BagWithDiary();
            // The coroutine is started by name; the 15.1 seconds played next must outlast its
            // delay.
            _player.StartCoroutine("DelayShowInventory");
            Run(15.1f);
            Assert.Equal(1, Played("write_diary"));
            Assert.True(bag.IsShowing && bag.DiaryPanel.IsShowing);
            Assert.Equal(1, Played("open_book"));

            Click(bag.DiaryCloseButton);
            Assert.False(bag.DiaryPanel.IsShowing);
            Assert.Equal(1, Played("close_book"));
            Click(bag.DiaryButton);
            Assert.True(bag.DiaryPanel.IsShowing);
            // With the diary open, a click on the hide collider closes only the diary, and the bag
            // stays open.
            Click(bag.HideCollider.gameObject);
            Assert.False(bag.DiaryPanel.IsShowing);
            Assert.Equal(2, Played("close_book"));

            // With the diary already closed, the same click hides the bag.
            Click(bag.HideCollider.gameObject);
            Assert.False(bag.IsShowing);
            bag.Show();
            // Showing the bag again does not reopen the diary, because it opens by itself only
            // once.
            Assert.False(bag.DiaryPanel.IsShowing);
        }

        // What loading and saving reach besides: the quick slots, the equipment panel, the HUD's message
        // line and its pets button.
        private void PlayerPanels()
        {
            var quick = Make<QuickslotsPanel>();
            // Five quick slots, each created as a child of the quick-slots panel.
            quick.QuickSlots = Enumerable.Range(0, 5).Select(i => Make<QuickSlotController>(quick.gameObject)).ToList();
            quick.Init(_game);
            quick.SetInventory(_player.Inventory);
            Set(_player, "QuickslotsPanel", quick);
            // The two script types in also are built as children too, so the equipment panel's
            // slots and drop places are wired.
            var equipment = Make<EquipmentPanel>(null, null, typeof(EquipmentSlotController), typeof(DropPlaceController));
            equipment.Root = equipment.gameObject;
            equipment.Init(_game);
            Set(_player, "EquipmentPanel", equipment);
            var hud = _player.MainHud;
            hud.InfoLog = Make<InfoLogTextController>(hud.gameObject);
            hud.PetsButton = Make<PetsButton>(hud.gameObject);
            var petsPanel = Prefab<PetsPanel>();
            petsPanel.Root = petsPanel.gameObject;
            hud.PetsButton.PetsPanelPrefab = petsPanel.gameObject;
            // The prefab used when a pet is found; a clone of it is the Huskies that the pet test
            // looks for.
            _player.PetsManager.FindedPetPrefab = Prefab<Huskies>().gameObject;
        }

        [Fact]
        public void ASaveLoadsBackWhereThePlayerStoodHisStatsAndWhatHeCarried()
        {
            PlayerPanels();
            _player.transform.localPosition = new Vector3(10, 2, 20);
            _player.Health = 55;
            _player.Thirst = 40;
            _player.Inventory.Slots[3] = Item("Wood", 7);
            var hatchet = Item("Stone Hatchet", 1);
            hatchet.Item.CurrentDurability = 12;
            _player.Inventory.QuickSlots[1] = hatchet;
            _player.Inventory.VestSlot = Item("LeatherVest", 1);
            // The save is taken here; the lines after it put back the state of a new session
            // before loading.
            _game.SaveProgress();

            // The next session: a fresh player at the island's start.
            _player.transform.localPosition = Vector3.zero;
            _player.Health = _player.Thirst = 100;
            _player.Inventory = new Inventory();
            _player.Inventory.Init(_player);
            _game.SaveLoadManager.LoadProgress();
            // A frame is played so whatever the load applies on its next update is in place before
            // the asserts.
            Run(0.05f);
            Assert.Equal(new Vector3(10, 2, 20), _player.transform.localPosition);
            Assert.Equal(55, _player.Health);
            Assert.Equal(40, _player.Thirst);
            Assert.Equal(7, _player.Inventory.Slots[3].Amount);
            Assert.Equal(12, _player.Inventory.QuickSlots[1].Item.CurrentDurability);
            Assert.Equal("LeatherVest", _player.Inventory.VestSlot.Item.Name);
        }

        [Fact]
        public void ANewGameHasNoPetUntilOneIsFoundAndTheSaveBringsItBackWhereItWas()
        {
            PlayerPanels();
            var pets = _player.PetsManager;
            // FindedPetPosition is a Transform that Make built as a child; the found pet is
            // expected to appear there.
            pets.FindedPetPosition.position = new Vector3(30, 0, 30);
            _game.SaveLoadManager.LoadProgress();
            Run(0.05f);
            Assert.False(_player.MainHud.PetsButton.gameObject.activeSelf);
            Assert.Null(Object.FindObjectOfType<Huskies>());

            // The pet is unlocked only here, so before this the pets button is hidden and no pet
            // is in the scene.
            pets.UnlockPet(_game);
            Run(0.05f);
            Assert.True(_player.MainHud.PetsButton.gameObject.activeSelf);
            Assert.Equal(new Vector3(30, 0, 30), pets.CurrentPet.transform.position);
            pets.CurrentPet.transform.position = new Vector3(12, 0, 8);
            _game.SaveProgress();
            // The pet is destroyed so the Huskies found after loading must be the one the save
            // brought back.
            Object.Destroy(pets.CurrentPet.gameObject);
            // Object.Destroy takes effect at the end of a frame, hence the frames played.
            Run(0.05f);

            _game.SaveLoadManager.LoadProgress();
            Run(0.05f);
            Assert.Equal(new Vector3(12, 0, 8), Object.FindObjectOfType<Huskies>().transform.position);
        }

        // A signed-in player in a Google Play room with another, hosting or invited; the player is asleep,
        // which stops everything else that he does each frame.
        private GooglePlayGames.BasicApi.Multiplayer.Room Match(MultiplayerMode mode, string other)
        {
            // Activated before signing in so the local user is the Google Play one; the callback
            // fails the test if sign-in fails.
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate(ok => Assert.True(ok));
            _game.CurrentMultiplayerMode = mode;
            if (mode == MultiplayerMode.Host)
            {
                _player.LocalMultiplayerController.StartFriendsInvitation();
                PlayGamesPlatform.Instance.RealTime.Join(other);
            }
            else
            {
                PlayGamesPlatform.Instance.RealTime.Join(other);
                _player.LocalMultiplayerController.AcceptFriendInvite();
            }
            // Marked as initialized and asleep with zero energy, so the player's per-frame updates
            // do nothing but the multiplayer work the test reads.
            Set(_player, "_initialized", true);
            Set(_player, "IsSleeping", true);
            _player.Energy = 0;
            return PlayGamesPlatform.Instance.RealTime;
        }

        [Fact]
        public void TheHostsWorldReachesTheOtherPlayerAsItIsAndThePlayersSeeWhereEachOtherStand()
        {
            PlayerPanels();
            _player.OpponentPrefab = Prefab<OpponentViewController>().gameObject;
            // Empty pools with ids from zero, so the ids given below and the ids compared at the
            // end depend only on this test.
            WorldObjectsPool.WorldItemsPool = new Dictionary<int, WorldItem>();
            WorldObjectsPool.ResourceSpawnersPool = new Dictionary<int, CraftResourceSpawner>();
            WorldObjectsPool.FreeId = WorldObjectsPool.FreeResSpawnerId = 0;
            var hatchet = Item("Stone Hatchet", 1);
            hatchet.Item.CurrentDurability = 12;
            _game.WorldObjectsCreator.CreateWorldItem(hatchet, new Vector3(3, 1, 4), new Vector3(0, 90, 0));
            _game.WorldObjectsCreator.CreateWorldItem(Item("Wood", 2), new Vector3(6, 1, 6), Vector3.zero);
            // The wood is the entry removed here, since the later asserts find only the hatchet in
            // the friend's world.
            _game.WorldObjectsCreator.RemoveWorldItem(WorldObjectsPool.WorldItemsPool[1]);
            var rock = Object.Instantiate(Resources.Load<GameObject>("Prefabs/MineResources/ResourceRock"), new Vector3(5, 0, 7), Quaternion.identity).GetComponent<CraftResourceSpawner>();
            WorldObjectsPool.AddResourceSpawner(rock);
            rock.InitGM(_game);
            var foundation = _game.ConstructionManager.PlaceFoundation(new Vector3(8, 2, 8), new StoneFoundation());
            // The foundation is mapped to a controller made for it, standing in the place of its
            // view.
            _game.ConstructionManager.SqToContrLink[foundation] = Make<ConstructionFoundationController>();
            _player.transform.position = new Vector3(1, 2, 3);

            // A match with a friend, this game hosting it.
            var room = Match(MultiplayerMode.Host, "friend");
            Run(0.05f);
            // Mining 100 is expected to use up the rock, which produces the removal message fed to
            // the friend's game at the end.
            rock.MineResource(_game, 100);
            var placed = Make<ConstructionFoundationController>();
            placed.ConstructionSquare = _game.ConstructionManager.PlaceFoundation(new Vector3(16, 2, 8), new BrickFoundation());
            Set(placed, "GameManager", _game);
            placed.SendCreateInMPMessage();
            var sent = room.Sent.ToList();
            // Position messages start with 'U' and carry x, y and z as three 4-byte floats at
            // offsets 1, 5 and 9; the last one holds the player's (1, 2, 3).
            var position = sent.Last(m => m[0] == 'U');
            Assert.Equal(new[] { 1f, 2f, 3f }, Enumerable.Range(0, 3).Select(i => BitConverter.ToSingle(position, 1 + 4 * i)));
            // The host's own position message is fed back as if from the friend, which places the
            // opponent view at (1, 2, 3).
            room.Receive("friend", position);
            Assert.Equal(new Vector3(1, 2, 3), Object.FindObjectOfType<OpponentViewController>().transform.position);

            // The friend's game, which runs this same code, receives the host's world.
            var hostFreeIds = new[] { WorldObjectsPool.FreeId, WorldObjectsPool.FreeResSpawnerId };
            WorldObjectsPool.ClearWorld();
            Run(0.05f);
            // From here the same game acts as the invited player, receiving instead of hosting.
            _game.CurrentMultiplayerMode = MultiplayerMode.Slave;
            // JSON messages start with 'J'; the rest of the bytes are UTF-8 text.
            var json = sent.Where(m => m[0] == 'J').Select(m => System.Text.Encoding.UTF8.GetString(m, 1, m.Length - 1)).ToList();
            // Foundations are read as ConstructionManager gets them (their views are not here).
            object Read(string type) => FactoryManager.JsonMessageFactory.BuildMessageFromJson((Dictionary<string, object>)fastJSON.JSON.Instance.Parse(json.Single(j => j.Contains(type))));
            // The foundation placed before the match is expected to arrive in the bulk
            // construction message, and the brick one placed during it in its own message.
            Assert.Equal("Stone Foundation", ((JM_CreateConstructions)Read("JM_CreateConstructions")).Constructions.Single().ItemName);
            Assert.Equal("BrickFoundation", ((JM_CreateFoundation)Read("JM_CreateFoundation")).ItemName);
            foreach (var message in json.Where(j => j.Contains("JM_CreateWorldItem") || j.Contains("JM_CreateResourceSpawner")))
            {
                _game.JsonMessagesManager.ReceiveMessage(message);
            }
            Run(0.05f);
            var item = Object.FindObjectOfType<WorldItem>();
            // Only x and z are compared, so the item's height plays no part.
            Assert.Equal(new Vector2(3, 4), new Vector2(item.transform.position.x, item.transform.position.z));
            // A tolerance around 90 degrees absorbs float error in converting the rotation to
            // Euler angles and back.
            Assert.InRange(item.transform.rotation.eulerAngles.y, 89.9f, 90.1f);
            Assert.Equal(12, item.Get().Item.CurrentDurability);
            Assert.Equal(new Vector3(5, 0, 7), Object.FindObjectOfType<CraftResourceSpawner>().transform.position);
            // The received objects keep the host's ids, so the friend's next free ids are expected
            // to match the host's.
            Assert.Equal(hostFreeIds, new[] { WorldObjectsPool.FreeId, WorldObjectsPool.FreeResSpawnerId });
            _game.JsonMessagesManager.ReceiveMessage(json.Single(j => j.Contains("JM_RemoveResourceSpawner")));
            Run(0.05f);
            Assert.Null(Object.FindObjectOfType<CraftResourceSpawner>());
        }

        [Fact]
        public void PauseMenuHelpOpensTheHelpScreenWhichPagesThroughTopics()
        {
            var moves = _player.gameObject.AddComponent<FpsControls>();
            // Disabled so the controls do not run each frame; the test reads only Locked.
            moves.enabled = false;
            Set(_player, "MoveController", moves);
            var options = Make<UiIngameOptionsView>();
            options.Root = options.gameObject;
            options.Init(_game);

            Click(options.HelpButton);
            var help = Object.FindObjectOfType<UiHelperScreenView>();
            Assert.Equal(Localization.Get("help_description_base_resources"), help.DescriptionLabel.text);
            // Opening help is expected to lock the player's moves until the screen closes.
            Assert.True(moves.Locked);
            Click(help.PrevButton);
            Assert.Equal("help_image_building_construction", help.IconSprite.spriteName);
            Click(help.CloseWindowButton);
            // A frame is played so the help screen's Destroy takes effect before the checks that
            // follow.
            Run(0.05f);
            Assert.False(moves.Locked);
            Assert.Null(Object.FindObjectOfType<UiHelperScreenView>());
        }

        [Fact]
        public void ShopSpendsCapsOnWhatItSellsAndItsBalanceFollowsCapsGainedElsewhere()
        {
            // The ad controller and the IAP slots are built as wired scripts through also.
            var shop = Make<UiIngameShopView>(null, null, typeof(AdsController), typeof(ShopIAPSlotController));
            shop.Root = shop.gameObject;
            shop.ShopSlotPrefab = Prefab<ShopSlotController>().gameObject;
            // Each shop slot prefab also carries a drag-scroll component, so its clones have one
            // too.
            shop.ShopSlotPrefab.AddComponent<UIDragScrollView>();
            PlayerCaps.WriteCaps(350);
            shop.Init(_game);
            Assert.Equal("350", shop.CurrentBalance.text);
            shop.SelectCategory("MainCategory");
            var goods = shop.MainGrid.GetComponentsInChildren<ShopSlotController>();

            // The fifth good costs 30 caps: 350 − 30 = 320, and it lands in the first bag slot.
            Click(goods[4].BuyButton);
            Assert.Equal(320, PlayerCaps.GetCaps());
            Assert.Equal("320", shop.CurrentBalance.text);
            Assert.Equal("Bottled Water", _player.Inventory.Slots[0].Item.Name);
            Click(goods[7].BuyButton);
            // The eighth good leaves the balance unchanged and is expected to bring up the grid of
            // real-money offers.
            Assert.Equal(320, PlayerCaps.GetCaps());
            Assert.True(shop.DollarsGrid.gameObject.activeSelf);
            _game.IapManager.AddCaps(200);
            // Caps granted through the IAP manager update the open shop's label to 320 + 200 = 520
            // without opening it again.
            Assert.Equal("520", shop.CurrentBalance.text);
        }

        [Fact]
        public void FishTrapOverWaterCatchesFishUpToTenAndOnLandNone()
        {
            var water = new GameObject("Sea") { tag = "Water" };
            // The box spans x and z from 0 to 100 around its centre, so (50, 0, 50) lies above the
            // water and (200, 0, 0) lies outside it.
            water.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
            water.transform.position = new Vector3(50, -2, 50);
            InventoryFishTrap Trap(Vector3 position)
            {
                var trap = Make<InventoryFishTrap>();
                trap.transform.position = position;
                // SelfInit lets the trap set itself up without an owner; a fish is expected every
                // 1 to 2 seconds.
                trap.SelfInit = true;
                trap.MaxSlots = 4;
                trap.GetFishTime = new Vector2(1, 2);
                return trap;
            }
            var atSea = Trap(new Vector3(50, 0, 50));
            var ashore = Trap(new Vector3(200, 0, 0));

            Run(8);
            // Eight seconds at one fish every 1 to 2 seconds gives between 8/2 = 4 and 8/1 = 8
            // fish.
            Assert.InRange(atSea.GetInventory().GetAmountResource(typeof(Assets.Scripts.Models.Items.Food.Fish)), 4, 8);
            Run(30);
            // After thirty more seconds the catch is expected to stop at ten.
            Assert.Equal(10, atSea.GetInventory().GetAmountResource(typeof(Assets.Scripts.Models.Items.Food.Fish)));
            Assert.Equal(0, ashore.GetInventory().GetAmountResource(typeof(Assets.Scripts.Models.Items.Food.Fish)));
        }
    }
}
