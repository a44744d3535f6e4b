/*
 * Restores and stores the player's game progress as an encrypted JSON PlayerSaveItemModel, kept in
 * PlayerPrefs under "Save01" and optionally fetched from or sent to a database manager and a cloud
 * service. Loading decrypts and parses the save into CurrentProgress. It then pushes position,
 * stats, inventory, constructions, ground items, recipes, day-cycle time and pets into the scene
 * objects reached through the GameManager given to Init. Saving walks the same objects the other
 * way, builds a fresh model, serializes and encrypts it, and mirrors several fields into separate
 * PlayerPrefs keys that loading reads back. Init must run before any load or save, and the
 * condition methods need CurrentProgress, which this class fills from GetBackpackType, a load that
 * finds a save, or SaveProgressOnEnemyIslands.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items.Сlothing.Backpacks;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.WorkWithFiles;
using fastJSON;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class SaveLoadManager : MonoBehaviour
    {
        /// <summary>
        /// Most recently parsed save. GetBackpackType replaces it, as do both load methods when a
        /// save exists and SaveProgressOnEnemyIslands. SaveProgress reads its Conditions and
        /// LearnedRecipes to carry them into the next save, and the condition methods read and
        /// write its Conditions dictionary.
        /// </summary>
        public PlayerSaveItemModel CurrentProgress;

        /// <summary>
        /// Source of every scene object this class touches: the player, construction and
        /// ground-item controllers, and the database and cloud services. It stays null until Init
        /// runs.
        /// </summary>
        private GameManager _gameManager;
        public SaveLoadManager()
        {
           
        }

        /// <summary>
        /// Must be called before any load or save method, since each of them dereferences
        /// _gameManager.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Hands the pets section of a save to the pets manager, or null when there is no save
        /// model, so the manager starts without saved pet data.
        /// </summary>
        private void InitPets(PlayerSaveItemModel saveModel)
        {
            _gameManager.Player.PetsManager.Init(_gameManager, saveModel != null ? saveModel.PetsModel : null);
        }

        /// <summary>
        /// Reads the stored save only to learn the backpack size. With fromServer true it reads the
        /// save whose id is in PlayerPrefs "PlayerSaveId", even if no local save exists; otherwise
        /// it reads "Save01". As a side effect CurrentProgress is replaced by the parsed save. With
        /// no local save and fromServer false it returns Small and leaves CurrentProgress
        /// untouched.
        /// </summary>
        public BackpackType GetBackpackType(bool fromServer = false)
        {
            if (PlayerPrefs.HasKey("Save01") || fromServer)
            {
                string encryptedProgress;
                if (fromServer)
                {
                    encryptedProgress = _gameManager.DbManager.GetSaveById(PlayerPrefs.GetInt("PlayerSaveId"));
                }
                else
                {
                    encryptedProgress = PlayerPrefs.GetString("Save01");
                }
                // Decrypts and then parses, because the stored string is AES-encrypted JSON in the
                // same form SaveProgress writes.
                var decryptedProgress = AES.Decrypt(encryptedProgress, "");
                // Set on the shared fastJSON instance before every parse and serialize in this
                // class, so each path gets the same setting whichever ran before it.
                JSON.Instance.Parameters.EnableAnonymousTypes = true;
                CurrentProgress = PlayerSaveItemModel.ParseJsonStringToSaveItemModel(decryptedProgress);
                // The stored integer is cast straight to the enum, matching SaveProgress, which
                // writes (int)player.BackpackType.
                return (BackpackType)CurrentProgress.BackpackType;
            }
            return BackpackType.Small;
        }

        /// <summary>
        /// Inventory capacity grows with the backpack: Medium gives 16, Big gives 20, and Small or
        /// any other value gives 12. It reads player.BackpackType, so callers must set that from
        /// the save first; the result bounds the Slot0 to SlotN-1 keys read on load.
        /// </summary>
        private int GetMaxInventorySlots()
        {
            int inventorySlots = 12; //starter base size of inventory
            if (_gameManager.Player.BackpackType == BackpackType.Medium)
            {
                inventorySlots = inventorySlots + 4;
            }
            else
            if (_gameManager.Player.BackpackType == BackpackType.Big)
            {
                inventorySlots = inventorySlots + 8;
            }
            return inventorySlots;
        }

        /// <summary>
        /// Full load for the home scene. It applies draw distance, sound and control settings from
        /// PlayerPrefs. If a local save exists, or a server or cloud source is requested, it
        /// restores everything in the save; otherwise it sets up a new game with starter items.
        /// fromServer takes precedence over fromCloud when both are true. Craft timer state is read
        /// from PlayerPrefs at the end in both cases.
        /// </summary>
        public void LoadProgress(bool fromServer = false, bool fromCloud = false)
        {
            var player = _gameManager.Player;
            // A copy of the position struct, edited below and assigned back, because changing a
            // field of a Vector3 copy does not move the transform.
            var playerPosition = player.transform.localPosition;
           
            // The marker for arriving on another island is hidden here.
            // LoadingProgressOnEnemyIslands uses the same tag to place the player.
            var anotherIslandPosition = GameObject.FindWithTag("AnotherIslandStartPosition");
            if (anotherIslandPosition != null)
            {
                anotherIslandPosition.gameObject.SetActive(false);
            }

            if (PlayerPrefs.HasKey("DrawDistance"))
            {
                // A stored value v becomes a far clip plane of 100 + v * 900 units: v = 0 gives
                // 100, v = 0.5 gives 550 and v = 1 gives 1000.
                var drawDistance = 100f + PlayerPrefs.GetFloat("DrawDistance") * 900;
                var camera = player.GetComponentInChildren<Camera>();
                camera.farClipPlane = drawDistance;
            }

            if (PlayerPrefs.HasKey("SoundVolume"))
            {
                float volume = PlayerPrefs.GetFloat("SoundVolume");
                // Only the first AudioSource found is scaled, and its volume is multiplied rather
                // than set, so the result depends on that source's starting volume.
                var source = FindObjectOfType<AudioSource>();
                source.volume *= volume;
            }
            

            if (PlayerPrefs.HasKey("ControlSensivity"))
            {
                float sensivity = PlayerPrefs.GetFloat("ControlSensivity");
                var fpsControls = player.gameObject.GetComponent<FpsControls>();
                fpsControls.SensivityMult = sensivity;
            }

            // Any of the three sources triggers a restore. The local "Save01" is read only when
            // neither flag is set.
            if (PlayerPrefs.HasKey("Save01") || fromServer || fromCloud)
            {
                var encryptedProgress = string.Empty;
                if (fromServer)
                {
                    encryptedProgress = _gameManager.DbManager.GetSaveById(PlayerPrefs.GetInt("PlayerSaveId"));
                }
                else
                if (fromCloud)
                {                   
                    // Cloud data arrives as bytes, and GetString turns them back into the string
                    // that SaveProgress passed through GetBytes.
                    encryptedProgress = GetString(_gameManager.GooglePlayServicesController.SaveData);
                }
                else
                {
                    encryptedProgress = PlayerPrefs.GetString("Save01");
                }

                var decryptedProgress = AES.Decrypt(encryptedProgress, "");
                JSON.Instance.Parameters.EnableAnonymousTypes = true;
                CurrentProgress = PlayerSaveItemModel.ParseJsonStringToSaveItemModel(decryptedProgress);
                // A save parsed without Conditions gets an empty dictionary, so the condition
                // methods can index it.
                if (CurrentProgress.Conditions == null)
                {
                    CurrentProgress.Conditions = new Dictionary<string, bool>();
                }

                // Real time elapsed since the save was stamped. It drives energy recovery and
                // advances the day cycle further down.
                var difference = System.DateTime.Now.Subtract(CurrentProgress.LogoutTs);
               

                // Position and Rotation are three-element lists in x, y, z order, as SaveProgress
                // builds them.
                playerPosition.x = CurrentProgress.Position[0];
                playerPosition.y = CurrentProgress.Position[1];
                playerPosition.z = CurrentProgress.Position[2];
                player.transform.localEulerAngles = new Vector3(CurrentProgress.Rotation[0], CurrentProgress.Rotation[1], CurrentProgress.Rotation[2]);

                player.transform.localPosition = playerPosition;
                // These keys must match the lowercase names SaveProgress writes; a missing key
                // makes the dictionary indexer throw KeyNotFoundException.
                player.Health = CurrentProgress.Stats["health"];
                player.Hunger = CurrentProgress.Stats["hunger"];
                player.Thirst = CurrentProgress.Stats["thirst"];
                player.Comfort = CurrentProgress.Stats["comfort"];
                player.Mood = CurrentProgress.Stats["mood"];
                player.Energy = CurrentProgress.Stats["energy"];
                // Set before GetMaxInventorySlots runs below, because that method reads the
                // player's backpack type to size the slot loop.
                player.BackpackType = (BackpackType)CurrentProgress.BackpackType;
                player.SearchDeadMen = CurrentProgress.SearchDeadMen;


                // An arrival flag overrides the saved position with a tagged spawn point and is
                // then cleared, so it affects only this load. The boat flag is checked first, so
                // when both flags are true only the boat one is applied and cleared.
                if (PlayerPrefbsManager.IsTrue("from_boat"))
                {
                    var pos = GameObject.FindWithTag("FromBoatPostion");
                    if (pos != null)
                    {
                        player.transform.localPosition = pos.transform.localPosition;
                    }                   
                    PlayerPrefbsManager.SetFalse("from_boat");
                }
                else
                if (PlayerPrefbsManager.IsTrue("from_portal"))
                {
                    var pos = GameObject.FindWithTag("FromPortalPostion");
                    if (pos != null)
                    {
                        player.transform.localPosition = pos.transform.localPosition;
                    }
                    PlayerPrefbsManager.SetFalse("from_portal");
                }

              
                // Receives the elapsed time and whether the save was made on a bed; the player
                // controller does the adjustment itself.
                player.RefreshPlayerEnergy(difference, CurrentProgress.OnBed);
                // Construction squares are handed over whole and the map is rebuilt from them. A
                // save without the list leaves the current constructions as they are.
                if (CurrentProgress.ConstructionSquares != null)
                {
                    _gameManager.ConstructionManager.ConstructionSquares = CurrentProgress.ConstructionSquares;
                    _gameManager.ConstructionManager.RebuildMapConstructions();
                }

                if (CurrentProgress.GroundItems != null)
                {
                    _gameManager.GroundPlacedItemsController.PlaceSavedItems(CurrentProgress.GroundItems, _gameManager);
                }

                
                // Only slots within the current backpack's capacity are restored. For a Medium
                // backpack, keys Slot0 through Slot15 are checked and any higher saved slot is
                // ignored.
                int inventorySlots = GetMaxInventorySlots();
                for (var i = 0; i < inventorySlots; i++)
                {
                    if (CurrentProgress.PlayerInventory.ItemsInSlots.ContainsKey("Slot" + i))
                    {
                        // When a slot key is present, name and amount must both exist under it.
                        // Durability is optional, and -1 is passed when it is missing.
                        player.Inventory.Slots[i] =
                            ItemHolderFactory.GetItem(
                                CurrentProgress.PlayerInventory.ItemsInSlots["Slot" + i],
                                CurrentProgress.PlayerInventory.ItemsAmountInSlots["Slot" + i],
                                CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInSlots.ContainsKey("Slot" + i) ? CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInSlots["Slot" + i] : -1);
                    }
                }

                // Five quick slots are restored, keyed by the plain index strings "0" to "4". The
                // null check covers saves without quick-slot data.
                for (int i = 0; i < 5; i++)
                {
                    if (CurrentProgress.PlayerInventory.ItemsInQuickSlots != null && CurrentProgress.PlayerInventory.ItemsInQuickSlots.ContainsKey(i.ToString()))
                    {
                        player.Inventory.QuickSlots[i] =
                            ItemHolderFactory.GetItem(
                                CurrentProgress.PlayerInventory.ItemsInQuickSlots[i.ToString()],
                                CurrentProgress.PlayerInventory.ItemsAmountInQuickSlots[i.ToString()],
                                CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInQuickSlots.ContainsKey(i.ToString()) ? CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInQuickSlots[i.ToString()] : -1);

                    }
                }

                // Each equipment slot is keyed by a fixed name (hat, vest, pants or boots) that
                // must match the keys SaveProgress writes.
                if (CurrentProgress.PlayerInventory.ItemsInEquipSlots != null && CurrentProgress.PlayerInventory.ItemsInEquipSlots.ContainsKey("hat"))
                {
                    player.Inventory.HatSlot =
                        ItemHolderFactory.GetItem(
                            CurrentProgress.PlayerInventory.ItemsInEquipSlots["hat"],
                            CurrentProgress.PlayerInventory.ItemsAmountInEquipSlots["hat"],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots.ContainsKey("hat") ? CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["hat"] : -1);

                }

                if (CurrentProgress.PlayerInventory.ItemsInEquipSlots != null && CurrentProgress.PlayerInventory.ItemsInEquipSlots.ContainsKey("vest"))
                {
                    player.Inventory.VestSlot =
                        ItemHolderFactory.GetItem(
                            CurrentProgress.PlayerInventory.ItemsInEquipSlots["vest"],
                            CurrentProgress.PlayerInventory.ItemsAmountInEquipSlots["vest"],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots.ContainsKey("vest") ? CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["vest"] : -1);

                }

                if (CurrentProgress.PlayerInventory.ItemsInEquipSlots != null && CurrentProgress.PlayerInventory.ItemsInEquipSlots.ContainsKey("pants"))
                {
                    player.Inventory.PantsSlot =
                        ItemHolderFactory.GetItem(
                            CurrentProgress.PlayerInventory.ItemsInEquipSlots["pants"],
                            CurrentProgress.PlayerInventory.ItemsAmountInEquipSlots["pants"],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots.ContainsKey("pants") ? CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["pants"] : -1);

                }

                if (CurrentProgress.PlayerInventory.ItemsInEquipSlots != null && CurrentProgress.PlayerInventory.ItemsInEquipSlots.ContainsKey("boots"))
                {
                    player.Inventory.BootsSlot =
                        ItemHolderFactory.GetItem(
                            CurrentProgress.PlayerInventory.ItemsInEquipSlots["boots"],
                            CurrentProgress.PlayerInventory.ItemsAmountInEquipSlots["boots"],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots.ContainsKey("boots") ? CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["boots"] : -1);

                }




                // The panels are refreshed only after all slots are filled, so they show the
                // restored inventory.
                player.QuickslotsPanel.SetInventory(player.Inventory);
                player.EquipmentPanel.UpdateView();
                player.MainHud.CraftPanel.AddLearnedItems(CurrentProgress.LearnedRecipes);

                // Elapsed seconds are reduced modulo one full day cycle. For example, with a
                // 1200-second cycle and 3000 seconds offline, 3000 % 1200 = 600 seconds are added
                // to the stored cycle time.
                var totalSeconds = difference.TotalSeconds % player.MainHud.WorldController.GetFullCycleTime();
                // For a server or cloud load, the cycle time in the save is written to PlayerPrefs
                // first, so the read below starts from it rather than from the device's own value.
                if (fromCloud || fromServer)
                {
                    PlayerPrefs.SetFloat("CurrentCycleTime", CurrentProgress.CurrentCycleTime);
                }

                var currentCycleTime = PlayerPrefs.GetFloat("CurrentCycleTime", 0f);
                player.MainHud.WorldController.SetCurrentCycleTime(currentCycleTime + (float)totalSeconds);

                // Pets are set up last, from the pets section of the restored save.
                InitPets(CurrentProgress);

                
            }
            else
            {
                // New game: the bayonet goes straight into the first quick slot and the other
                // starter items go into the inventory through Add. The quick-slot panel is then
                // redrawn to show them.
                player.Inventory.QuickSlots[0] = ItemHolderFactory.GetItem("Bayonet", 1, -1);
                player.Inventory.Add(ItemHolderFactory.GetItem("Bottled Water", 1, -1));
                player.Inventory.Add(ItemHolderFactory.GetItem("CoffeePack", 1, -1));              
                player.QuickslotsPanel.Refresh();

                // A new game starts at cycle time 1100, and the pets manager gets no saved pet
                // data.
                player.MainHud.WorldController.SetCurrentCycleTime(1100f);
                player.PetsManager.Init(_gameManager, null);
            }

         

            // A server or cloud save replaces the device's craft state and counters in
            // PlayerPrefs. The reads below and the next SaveProgress, which pulls these counters
            // from PlayerPrefs, then use the restored values. AmountHours is stored under the key
            // "CurrentHouse", the same key SaveProgress reads it from.
            if (fromCloud || fromServer)
            {
                PlayerPrefs.SetString("StartCraftTime", CurrentProgress.StartCraftTime);
                PlayerPrefs.SetString("CurrentCraftItem", CurrentProgress.CurrentCraftItem);
                PlayerPrefs.SetInt("CurrentCraftItemAmount", CurrentProgress.CurrentCraftItemAmount);
                PlayerPrefs.SetInt("AmountDaysOnIslands", CurrentProgress.AmountDaysOnIslands);
                PlayerPrefs.SetInt("CurrentHouse", CurrentProgress.AmountHours);
                PlayerPrefs.SetInt("AmountKilledZombies", CurrentProgress.AmountKilledZombies);
                PlayerPrefs.SetInt("AmountFelledTrees", CurrentProgress.AmountFelledTrees);
                PlayerPrefs.SetInt("AmountRobbedIslands", CurrentProgress.AmountRobbedIslands);
                PlayerPrefs.SetInt("AmountMadeSteps", CurrentProgress.AmountMadeSteps);
                PlayerPrefs.SetInt("DiaryPortal", CurrentProgress.DiaryPortal);
                PlayerPrefs.SetInt("DiaryHelicopter", CurrentProgress.DiaryHelicopter);
                PlayerPrefs.SetInt("PortalOpened", CurrentProgress.PortalOpened);
                PlayerPrefs.SetInt("CloudSaveId", CurrentProgress.CloudSaveId);
            }

            // With no stored craft start time the current time is used. The text is turned back
            // into a date with DateTime.Parse, so it relies on the format DateTime.ToString
            // produced under the same culture.
            var startCraftTime = PlayerPrefs.GetString("StartCraftTime", System.DateTime.Now.ToString());
            player.StartCraftTime = System.DateTime.Parse(startCraftTime);
            player.CurrentCraftItem = PlayerPrefs.GetString("CurrentCraftItem", string.Empty);
            player.currentCraftItemAmount = PlayerPrefs.GetInt("CurrentCraftItemAmount", 1);
            player.MainHud.CraftPanel.SetCraftCondition();
            player.EnableConstructionMode(false);
            
        }

        private void AddTestItems(PlayerViewController player)
        {
        }

        /// <summary>
        /// Load variant for a scene on another player's island. It reads only the local "Save01"
        /// and restores stats, inventory and the day cycle as LoadProgress does, but it does not
        /// rebuild the player's own constructions or ground items. Instead it moves the player to
        /// the island's start marker and then applies that island's data through
        /// LoadAnotherPlayerIslandData. Pets get the pets section of CurrentProgress, or null if
        /// CurrentProgress is null.
        /// </summary>
        public void LoadingProgressOnEnemyIslands()
        {
            var player = _gameManager.Player;
            var playerPosition = player.transform.localPosition;

            if (PlayerPrefs.HasKey("DrawDistance"))
            {
                var drawDistance = 100f + PlayerPrefs.GetFloat("DrawDistance") * 900;
                var camera = player.GetComponentInChildren<Camera>();
                camera.farClipPlane = drawDistance;
            }

            if (PlayerPrefs.HasKey("SoundVolume"))
            {
                float volume = PlayerPrefs.GetFloat("SoundVolume");
                var source = FindObjectOfType<AudioSource>();
                source.volume *= volume;
            }

            if (PlayerPrefs.HasKey("ControlSensivity"))
            {
                float sensivity = PlayerPrefs.GetFloat("ControlSensivity");
                var fpsControls = player.gameObject.GetComponent<FpsControls>();
                fpsControls.SensivityMult = sensivity;
            }

            if (PlayerPrefs.HasKey("Save01"))
            {
                // Only the local save is read here; this path has no server or cloud source.
                var encryptedProgress = PlayerPrefs.GetString("Save01");
                var decryptedProgress = AES.Decrypt(encryptedProgress, "");
                JSON.Instance.Parameters.EnableAnonymousTypes = true;
                CurrentProgress = PlayerSaveItemModel.ParseJsonStringToSaveItemModel(decryptedProgress);
                if (CurrentProgress.Conditions == null)
                {
                    CurrentProgress.Conditions = new Dictionary<string, bool>();
                }

                var difference = System.DateTime.Now.Subtract(CurrentProgress.LogoutTs);


                playerPosition.x = CurrentProgress.Position[0];
                playerPosition.y = CurrentProgress.Position[1];
                playerPosition.z = CurrentProgress.Position[2];

                player.transform.localEulerAngles = new Vector3(CurrentProgress.Rotation[0], CurrentProgress.Rotation[1], CurrentProgress.Rotation[2]);

                player.transform.localPosition = playerPosition;
                player.Health = CurrentProgress.Stats["health"];
                player.Hunger = CurrentProgress.Stats["hunger"];
                player.Thirst = CurrentProgress.Stats["thirst"];
                player.Comfort = CurrentProgress.Stats["comfort"];
                player.Mood = CurrentProgress.Stats["mood"];
                player.Energy = CurrentProgress.Stats["energy"];
                player.BackpackType = (BackpackType)CurrentProgress.BackpackType;
                player.SearchDeadMen = CurrentProgress.SearchDeadMen;
                

                // The island start marker takes precedence over the saved home position, is
                // applied in world space, and turns the player to 40 degrees about the vertical
                // axis. An arrival flag checked below can still override it.
                var anotherIslandPosition = GameObject.FindWithTag("AnotherIslandStartPosition");
                if (anotherIslandPosition != null)
                {
                    player.transform.position = anotherIslandPosition.transform.position;
                    player.transform.localRotation = Quaternion.Euler(new Vector3(0, 40));
                }

                if (PlayerPrefbsManager.IsTrue("from_boat"))
                {
                    var pos = GameObject.FindWithTag("FromBoatPostion");
                    if (pos != null)
                    {
                        player.transform.localPosition = pos.transform.localPosition;
                    }
                    PlayerPrefbsManager.SetFalse("from_boat");
                }
                else
                if (PlayerPrefbsManager.IsTrue("from_portal"))
                {
                    var pos = GameObject.FindWithTag("FromPortalPostion");
                    if (pos != null)
                    {
                        player.transform.localPosition = pos.transform.localPosition;
                    }
                    PlayerPrefbsManager.SetFalse("from_portal");
                }

                player.RefreshPlayerEnergy(difference, CurrentProgress.OnBed);

                // The slot count follows the backpack type set just above, as in LoadProgress.
                int inventorySlots = GetMaxInventorySlots();
                for (var i = 0; i < inventorySlots; i++)
                {
                    if (CurrentProgress.PlayerInventory.ItemsInSlots.ContainsKey("Slot" + i))
                    {
                        player.Inventory.Slots[i] =
                            ItemHolderFactory.GetItem(
                                CurrentProgress.PlayerInventory.ItemsInSlots["Slot" + i],
                                CurrentProgress.PlayerInventory.ItemsAmountInSlots["Slot" + i],
                                CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInSlots.ContainsKey("Slot" + i) ? CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInSlots["Slot" + i] : -1);
                    }
                }

                for (int i = 0; i < 5; i++)
                {
                    if (CurrentProgress.PlayerInventory.ItemsInQuickSlots != null && CurrentProgress.PlayerInventory.ItemsInQuickSlots.ContainsKey(i.ToString()))
                    {
                        player.Inventory.QuickSlots[i] =
                            ItemHolderFactory.GetItem(
                                CurrentProgress.PlayerInventory.ItemsInQuickSlots[i.ToString()],
                                CurrentProgress.PlayerInventory.ItemsAmountInQuickSlots[i.ToString()],
                                CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInQuickSlots.ContainsKey(i.ToString()) ? CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInQuickSlots[i.ToString()] : -1);

                    }
                }

                if (CurrentProgress.PlayerInventory.ItemsInEquipSlots != null && CurrentProgress.PlayerInventory.ItemsInEquipSlots.ContainsKey("hat"))
                {
                    player.Inventory.HatSlot =
                        ItemHolderFactory.GetItem(
                            CurrentProgress.PlayerInventory.ItemsInEquipSlots["hat"],
                            CurrentProgress.PlayerInventory.ItemsAmountInEquipSlots["hat"],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots.ContainsKey("hat") ? CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["hat"] : -1);

                }

                if (CurrentProgress.PlayerInventory.ItemsInEquipSlots != null && CurrentProgress.PlayerInventory.ItemsInEquipSlots.ContainsKey("vest"))
                {
                    player.Inventory.VestSlot =
                        ItemHolderFactory.GetItem(
                            CurrentProgress.PlayerInventory.ItemsInEquipSlots["vest"],
                            CurrentProgress.PlayerInventory.ItemsAmountInEquipSlots["vest"],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots.ContainsKey("vest") ? CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["vest"] : -1);

                }

                if (CurrentProgress.PlayerInventory.ItemsInEquipSlots != null && CurrentProgress.PlayerInventory.ItemsInEquipSlots.ContainsKey("pants"))
                {
                    player.Inventory.PantsSlot =
                        ItemHolderFactory.GetItem(
                            CurrentProgress.PlayerInventory.ItemsInEquipSlots["pants"],
                            CurrentProgress.PlayerInventory.ItemsAmountInEquipSlots["pants"],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots.ContainsKey("pants") ? CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["pants"] : -1);

                }

                if (CurrentProgress.PlayerInventory.ItemsInEquipSlots != null && CurrentProgress.PlayerInventory.ItemsInEquipSlots.ContainsKey("boots"))
                {
                    player.Inventory.BootsSlot =
                        ItemHolderFactory.GetItem(
                            CurrentProgress.PlayerInventory.ItemsInEquipSlots["boots"],
                            CurrentProgress.PlayerInventory.ItemsAmountInEquipSlots["boots"],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots.ContainsKey("boots") ? CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["boots"] : -1);

                }

                player.QuickslotsPanel.SetInventory(player.Inventory);
                player.EquipmentPanel.UpdateView();
                player.MainHud.CraftPanel.AddLearnedItems(CurrentProgress.LearnedRecipes);

                // Unlike LoadProgress, the cycle time in PlayerPrefs is used as it stands, with
                // the offline seconds modulo one cycle added.
                var totalSeconds = difference.TotalSeconds % player.MainHud.WorldController.GetFullCycleTime();

                var currentCycleTime = PlayerPrefs.GetFloat("CurrentCycleTime", 0f);
                player.MainHud.WorldController.SetCurrentCycleTime(currentCycleTime + (float)totalSeconds);
            }
            else
            {
                // Unlike the new-game branch of LoadProgress, the bayonet goes through Add rather
                // than into quick slot 0, and only two starter items are given.
                player.Inventory.Add(ItemHolderFactory.GetItem("Bayonet", 1, -1));
                player.Inventory.Add(ItemHolderFactory.GetItem("Bottled Water", 1, -1));

                player.MainHud.WorldController.SetCurrentCycleTime(1100f);
            }

            var startCraftTime = PlayerPrefs.GetString("StartCraftTime", System.DateTime.Now.ToString());
            player.StartCraftTime = System.DateTime.Parse(startCraftTime);
            player.CurrentCraftItem = PlayerPrefs.GetString("CurrentCraftItem", string.Empty);
            player.currentCraftItemAmount = PlayerPrefs.GetInt("CurrentCraftItemAmount", 1);
            player.MainHud.CraftPanel.SetCraftCondition();
            player.EnableConstructionMode(false);

            InitPets(CurrentProgress);

            // Runs after the player state, craft state and pets are restored.
            LoadAnotherPlayerIslandData();
        }

        /// <summary>
        /// Reads the visited island's save from "AnotherPlayerIslandSave", in the same encrypted
        /// JSON form as a player save, and applies only its constructions and ground items. An
        /// empty or missing value returns with no change. The constructions replace the manager's
        /// list, so afterwards the manager holds the other island's squares.
        /// </summary>
        private void LoadAnotherPlayerIslandData()
        {
            string anotherPlayerData = PlayerPrefs.GetString("AnotherPlayerIslandSave", string.Empty);

            if (string.IsNullOrEmpty(anotherPlayerData))
            {
                return;
            }
            // Uses the same decryption and parsing as the player's own save.
            var decryptedProgress = AES.Decrypt(anotherPlayerData, "");
            JSON.Instance.Parameters.EnableAnonymousTypes = true;
            var anotherPlayerSave = PlayerSaveItemModel.ParseJsonStringToSaveItemModel(decryptedProgress);
            
            
            if (anotherPlayerSave.ConstructionSquares != null)
            {
                _gameManager.ConstructionManager.ConstructionSquares = anotherPlayerSave.ConstructionSquares;
                _gameManager.ConstructionManager.RebuildMapConstructions();
            }

            if (anotherPlayerSave.GroundItems != null)
            {
                _gameManager.GroundPlacedItemsController.PlaceSavedItems(anotherPlayerSave.GroundItems, _gameManager, true);
            }
            

        }


        /// <summary>
        /// Builds a new save from the live game and writes it. With playerSave given, its position,
        /// rotation, constructions and ground items are copied instead of the scene's; stats,
        /// inventory, recipes and timers still come from the live player. toCloud and
        /// saveToDatabase send the same encrypted string onward after the local write.
        /// </summary>
        public void SaveProgress(bool onBed = false, bool saveToDatabase = false, PlayerSaveItemModel playerSave = null, bool toCloud = false, bool onOtherIsland = false)
        {
            var player = _gameManager.Player;

            var playerPosition = player.transform.localPosition;
            var playerRotation = player.transform.localEulerAngles;

            var saveModel = new PlayerSaveItemModel();
            saveModel.OnBed = onBed;

            // The logout time is stamped now, and the next load measures the offline period from
            // it.
            saveModel.LogoutTs = System.DateTime.Now;
            // These keys are the ones both load methods index.
            saveModel.Stats = new Dictionary<string, float>()
            {
                { "health", player.Health },
                { "mood", player.Mood },
                { "hunger", player.Hunger },
                { "thirst", player.Thirst },
                { "energy", player.Energy},
                { "comfort", player.Comfort },
            };

            saveModel.BackpackType = (int)player.BackpackType;
            saveModel.SearchDeadMen = player.SearchDeadMen;
            if (playerSave != null)
            {
                saveModel.Position = playerSave.Position;
                saveModel.Rotation = playerSave.Rotation;
                saveModel.ConstructionSquares = playerSave.ConstructionSquares;
                saveModel.GroundItems = playerSave.GroundItems;
            }
            else
            {
                saveModel.Position = new List<float>()
                {
                    playerPosition.x,
                    playerPosition.y,
                    playerPosition.z
                };
                saveModel.Rotation = new List<float>()
                {
                    playerRotation.x,
                    playerRotation.y,
                    playerRotation.z
                };
                // Constructions default to an empty list, so this branch never stores null for
                // them.
                var constructionSquares = new List<ConstructionSquare>();
                if (_gameManager.ConstructionManager.ConstructionSquares != null)
                {
                    constructionSquares = _gameManager.ConstructionManager.ConstructionSquares;
                }

                foreach (var constructionSquare in constructionSquares)
                {
                    // Each square is prepared with its linked construction from SqToContrLink.
                    // Every square in the list needs an entry there, or the dictionary indexer
                    // throws.
                    constructionSquare.PrepareToSave(_gameManager.ConstructionManager.SqToContrLink[constructionSquare]);
                }
                saveModel.ConstructionSquares = constructionSquares;
                saveModel.GroundItems = _gameManager.GroundPlacedItemsController.GetItemsToSerialize();

            }

            saveModel.PlayerInventory = new InventorySaveModel();

            // All slots are walked, not just those within backpack capacity; load restores only
            // those within capacity.
            for (var i = 0; i < player.Inventory.Slots.Count; i++)
            {
                var slotItemData = player.Inventory.Slots[i];

                if (slotItemData != null)
                {
                    // Keys are "Slot" plus the index, the form LoadProgress reads. Empty slots
                    // write nothing, so a load leaves those slots unassigned.
                    saveModel.PlayerInventory.ItemsInSlots["Slot" + i] = slotItemData.Item.Name;
                    saveModel.PlayerInventory.ItemsAmountInSlots["Slot" + i] = slotItemData.Amount;
                    saveModel.PlayerInventory.ItemsCurrentDurabilityInSlots["Slot" + i] = slotItemData.Item.CurrentDurability;
                }
            }

            for (var i = 0; i < player.Inventory.QuickSlots.Count; i++)
            {
                var slotItemData = player.Inventory.QuickSlots[i];

                if (slotItemData != null)
                {
                    // Quick slots use the bare index as their key, matching the load loop.
                    saveModel.PlayerInventory.ItemsInQuickSlots[i.ToString()] = slotItemData.Item.Name;
                    saveModel.PlayerInventory.ItemsAmountInQuickSlots[i.ToString()] = slotItemData.Amount;
                    saveModel.PlayerInventory.ItemsCurrentDurabilityInQuickSlots[i.ToString()] = slotItemData.Item.CurrentDurability;

                }
            }


            if (player.Inventory.HatSlot != null)
            {
                saveModel.PlayerInventory.ItemsInEquipSlots["hat"] = player.Inventory.HatSlot.Item.Name;
                saveModel.PlayerInventory.ItemsAmountInEquipSlots["hat"] = player.Inventory.HatSlot.Amount;
                saveModel.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["hat"] = player.Inventory.HatSlot.Item.CurrentDurability;
            }


            if (player.Inventory.VestSlot != null)
            {
                saveModel.PlayerInventory.ItemsInEquipSlots["vest"] = player.Inventory.VestSlot.Item.Name;
                saveModel.PlayerInventory.ItemsAmountInEquipSlots["vest"] = player.Inventory.VestSlot.Amount;
                saveModel.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["vest"] = player.Inventory.VestSlot.Item.CurrentDurability;
            }


            if (player.Inventory.PantsSlot != null)
            {
                saveModel.PlayerInventory.ItemsInEquipSlots["pants"] = player.Inventory.PantsSlot.Item.Name;
                saveModel.PlayerInventory.ItemsAmountInEquipSlots["pants"] = player.Inventory.PantsSlot.Amount;
                saveModel.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["pants"] = player.Inventory.PantsSlot.Item.CurrentDurability;
            }


            if (player.Inventory.BootsSlot != null)
            {
                saveModel.PlayerInventory.ItemsInEquipSlots["boots"] = player.Inventory.BootsSlot.Item.Name;

                saveModel.PlayerInventory.ItemsAmountInEquipSlots["boots"] = player.Inventory.BootsSlot.Amount;
                saveModel.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["boots"] = player.Inventory.BootsSlot.Item.CurrentDurability;
            }


            saveModel.CurrentCraft = new Dictionary<string, float>()
            {
                { "MetalHatchet", 1414145.2f }
            };

            // The dictionary from CurrentProgress is reused, carrying condition flags set through
            // SetConditionState into the save. When there is no current save, an empty dictionary
            // is written.
            if (CurrentProgress != null && CurrentProgress.Conditions != null)
            {
                saveModel.Conditions = CurrentProgress.Conditions;
            }
            else
            {
                saveModel.Conditions = new Dictionary<string, bool>();
            }

            // Recipes from the last loaded save come first, then every recipe the craft panel
            // reports, each wrapped as an ItemBaseSaveModel with only ItemName set.
            saveModel.LearnedRecipes = new List<ItemBaseSaveModel>();
            if (CurrentProgress != null && CurrentProgress.LearnedRecipes != null)
            {

                saveModel.LearnedRecipes.AddRange(CurrentProgress.LearnedRecipes);
            }
            foreach (var learnedRecipeName in player.MainHud.CraftPanel.GetLearnedRecipes())
            {
                saveModel.LearnedRecipes.Add(new ItemBaseSaveModel() { ItemName = learnedRecipeName });
            }

            // Craft state is stored as text, and both load methods read it back with
            // DateTime.Parse.
            saveModel.StartCraftTime = player.StartCraftTime.ToString();
            saveModel.CurrentCraftItem = player.CurrentCraftItem;
            saveModel.CurrentCraftItemAmount = player.currentCraftItemAmount;
            saveModel.CurrentCycleTime = player.MainHud.WorldController.GetCurrentCycleTime();

            // The current scene name becomes the last island only when saving at home. On another
            // island the name from playerSave is kept, and with no playerSave the field is not
            // assigned.
            if (!onOtherIsland)
            {
                saveModel.LastIslandName = Application.loadedLevelName;
            }
            else
            if (playerSave != null)
            {
                saveModel.LastIslandName = playerSave.LastIslandName;
            }

            // Counters are read from PlayerPrefs, where LoadProgress writes them after a server or
            // cloud load.
            saveModel.AmountDaysOnIslands = PlayerPrefs.GetInt("AmountDaysOnIslands", 0);
            saveModel.AmountHours = PlayerPrefs.GetInt("CurrentHouse", 0);
            saveModel.AmountKilledZombies = PlayerPrefs.GetInt("AmountKilledZombies", 0);
            saveModel.AmountFelledTrees = PlayerPrefs.GetInt("AmountFelledTrees", 0);
            saveModel.AmountRobbedIslands = PlayerPrefs.GetInt("AmountRobbedIslands", 0);
            saveModel.AmountMadeSteps = PlayerPrefs.GetInt("AmountMadeSteps", 0);
            saveModel.DiaryPortal = PlayerPrefs.GetInt("DiaryPortal", 0);
            saveModel.DiaryHelicopter = PlayerPrefs.GetInt("DiaryHelicopter", 0);
            saveModel.PortalOpened = PlayerPrefs.GetInt("PortalOpened", 0);
            saveModel.CloudSaveId = PlayerPrefs.GetInt("CloudSaveId", 0);
            

            saveModel.PetsModel = new PetsSaveModel();
            
            // A pet position is saved only when a pet is unlocked. It is the live pet's world
            // position if a pet object exists, otherwise the manager's stored PetPosition.
            saveModel.PetsModel.Unlocked = player.PetsManager.PetUnlocked;
            if (player.PetsManager.PetUnlocked)
            {

               var petPosition = player.PetsManager.CurrentPet == null ?
                    player.PetsManager.PetPosition :
                    player.PetsManager.CurrentPet.gameObject.transform.position;
 

                saveModel.PetsModel.Position = new List<float>()
                {
                    petPosition.x,
                    petPosition.y,
                    petPosition.z
                };
            }

            // Serializes, encrypts and stores the model under "Save01", then mirrors the craft,
            // cycle and island fields into their own keys, which the load methods read without
            // decrypting. PlayerPrefs.Save then writes the keys to disk.
            JSON.Instance.Parameters.EnableAnonymousTypes = true;
            var serializedString = JSON.Instance.ToJSON(saveModel);
            var encryptedString = AES.Encrypt(serializedString, "");
            PlayerPrefs.SetString("Save01", encryptedString);
            PlayerPrefs.SetString("StartCraftTime", saveModel.StartCraftTime);
            PlayerPrefs.SetString("CurrentCraftItem", saveModel.CurrentCraftItem);
            PlayerPrefs.SetInt("CurrentCraftItemAmount", saveModel.CurrentCraftItemAmount);
            PlayerPrefs.SetFloat("CurrentCycleTime", saveModel.CurrentCycleTime);
            PlayerPrefs.SetString("LastIsland", saveModel.LastIslandName);
            PlayerPrefs.Save();

            if (toCloud)
            {
                // The cloud receives the UTF-16 bytes of the encrypted string from GetBytes, which
                // GetString reverses on a cloud load.
                _gameManager.GooglePlayServicesController.SaveGame(GetBytes(encryptedString));
            }

            if (saveToDatabase)
            {
                // The database receives the day counter together with the encrypted save.
                _gameManager.DbManager.SaveProgress(PlayerPrefs.GetInt("AmountDaysOnIslands", 0), encryptedString);
            }
        }

        /// <summary>
        /// Saves while on another player's island. It reparses the stored local save into
        /// CurrentProgress and passes it as playerSave with onOtherIsland true. Position, rotation,
        /// home constructions, ground items and the last island name therefore come from the stored
        /// save, while stats and inventory come from the live player.
        /// </summary>
        public void SaveProgressOnEnemyIslands()
        {
            var encryptedProgress = PlayerPrefs.GetString("Save01");
            var decryptedProgress = AES.Decrypt(encryptedProgress, "");
            JSON.Instance.Parameters.EnableAnonymousTypes = true;
            CurrentProgress = PlayerSaveItemModel.ParseJsonStringToSaveItemModel(decryptedProgress);
            if (CurrentProgress.Conditions == null)
            {
                CurrentProgress.Conditions = new Dictionary<string, bool>();
            }
            SaveProgress(false, false, CurrentProgress, false, true);
        }
        
        /// <summary>
        /// Reports whether a condition was ever recorded, whatever its value; CurrentProgress must
        /// be set.
        /// </summary>
        public bool IsConditionExist(string condition)
        {
            return CurrentProgress.Conditions.ContainsKey(condition);
        }

        /// <summary>
        /// A missing condition counts as false, so callers need not check IsConditionExist first.
        /// </summary>
        public bool GetConditionState(string condition)
        {
            return CurrentProgress.Conditions.ContainsKey(condition) && CurrentProgress.Conditions[condition]; 
        }

        /// <summary>
        /// Adds or overwrites the flag in CurrentProgress.Conditions. It reaches storage only when
        /// SaveProgress next copies that dictionary.
        /// </summary>
        public void SetConditionState(string condition, bool state)
        {
            CurrentProgress.Conditions[condition] = state;
        }


        /// <summary>
        /// Copies the raw UTF-16 code units of the string, two bytes per char in the machine's byte
        /// order, with no text encoding applied; for example "ab" becomes 4 bytes.
        /// </summary>
        public static byte[] GetBytes(string str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// Reverses GetBytes by turning every two bytes into one char. The byte count is expected
        /// to be even, as GetBytes produces, and the char array holds bytes.Length / 2 chars.
        /// </summary>
        public static string GetString(byte[] bytes)
        {
            char[] chars = new char[bytes.Length / sizeof(char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }

    }
}
