/*
 * Runs the local player in a first-person survival game. Init builds the inventory, the HUD and
 * the inventory, box and equipment panels, and OnUpdate drives each frame: the multiplayer
 * position send, then sleep and death gates, stat decay, input, crosshair raycasts, construction
 * previews and a repeated attack while the button is held. Button handlers pick behaviour by the
 * active quickslot item's name, and ChangeWeapon puts weapons, the torch, ground-placement
 * templates and construction templates in the player's hands. Much of this work goes through
 * shared state: _currentPlayerAction, CurrentHandWeapon, CurrentTorch, ConstructionTemplate and
 * CurrentGroundPlacementObject. Opponent views are created once a match starts and are then
 * updated from the MPUpdateListener callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Mechanics;
using Assets.Scripts.Controllers.PlayerActions;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.ItemEffects;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.Items.Weapon;
using Assets.Scripts.Models.Pets;
using Assets.Scripts.Multiplayer;
using Assets.Scripts.UI;
using Assets.Scripts.UI.HUD;
using Assets.Scripts.UI.InventoryControllers;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Behavior of the player.
    /// </summary>
    public class PlayerViewController : Character, MPUpdateListener
    {

        /// <summary>
        /// Seconds the use button must be held before a press counts as a grab instead of a tap.
        /// CheckUseButton compares the time held so far with this value and also divides by it to
        /// fill the HUD use button, so 0.5 seconds of holding shows a half-filled button.
        /// </summary>
        private const float UseButtonPressTreshold = 1f;

        public GameManager GameManager { get; private set; }
        public MultiplayerController LocalMultiplayerController { get; private set; }
        public FpsControls MoveController { get; private set; }
        public WeaponInteractionPoint WeaponInteractionPoint { get; private set; }
        public EquipmentPanel EquipmentPanel { get; private set; }
        public InventoryPanel InventoryPanel { get; private set; }
        public InventoryPanel InventoryBoxPanel { get; private set; }
        public QuickslotsPanel QuickslotsPanel { get; private set; }
        public IBaseInteractive InteractivePanel { get; private set; }
        public BoxCollider HandWeaponContactPoint;
        public FireWeaponController FireWeaponController;
        public GameObject OpponentPrefab;
        public GameObject DropObjectSpawnPlace;
        public GameObject WeaponPlacer;
        public GameObject LeftHandPlacer;
        public GameObject BowPlacer;
        public Animation BowPlacerAnimation;
        public FishrodController FishrodController;
        public Transform ZombieTarget;
        public Transform GrenadeStartPosition;
        public GameObject GrenadePrefab;

        public GameObject RainObject;

        public PlayerMainHUD MainHud { get; private set; }

        public bool IsDead { get; private set; }
        public bool IsSleeping { get; private set; }
        public bool IsConstructionMode { get; private set; }
        public double SleepTime { get; private set; }

        public bool IsUseButtonPressed { get; private set; }
        public bool IsUnderWater { get; set; }
        public bool InHouse { get; set; }
        public bool SearchDeadMen { get; set; }
        public bool AttackPlayed { get; set; }
        public bool BloodAnimationPlayed { get; set; }

        public PetsManager PetsManager;

        public HandsController Hands;
        private KeyboardInputController _keyboardInputController;
        private Coroutine _bloodAnimationCoroutine;
        public float ConstructionHeightMod;
        public GameObject CurrentTorch { get; private set; }
        public ItemHolder CurrentTorchHolderObject { get; private set; }
        public AudioClip HurtSound;

        private IMoveable _currentMoveableObj;

        /// <summary>
        /// Countdown for the crosshair label raycast in CheckRaycastTimer. It starts at 1 and is
        /// set back to 1 after each raycast, so the label is refreshed about once a second instead
        /// of every frame.
        /// </summary>
        private float _raycastTimer = 1f;
        /// <summary>
        /// Seconds the use button has been held in the current press. After release, CheckUseButton
        /// reads a nonzero value here to tell a tap from a finished hold, then sets it back to 0.
        /// </summary>
        private float _useButtonPressTime;
        public ItemBase PrevSelectedItem;

        /// <summary>
        /// The single hand or melee action now playing. AttackButtonClicked starts nothing new
        /// while this is set, and UpdatePlayerActions clears it once the action reports IsDone.
        /// </summary>
        private BasePlayerAction _currentPlayerAction;

        /// <summary>
        /// Time of the last accepted Respawn. It begins at DateTime's default value, so the first
        /// call is far outside the 120-second window and is accepted.
        /// </summary>
        private DateTime _lastRespawnTime;

        /// <summary>
        /// Set at the end of Init. OnUpdate returns at once until then, because every later step
        /// uses the HUD, the panels and the controllers that Init creates.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Auto-aim target. UpdateNearAnimal sets it and UpdateAutoAim releases it.
        /// </summary>
        public Animal _nearAnimal;
        public bool AutoAimMode;
        /// <summary>
        /// Nearby pickup candidate. UpdateNearWorldItem sets it and UpdateGetItem releases it.
        /// </summary>
        public WorldItem _nearWorldItem;
        private Camera _playerCamera;

        /// <summary>
        /// Held state of the attack button, written by AttackButtonPressed. OnUpdate calls
        /// AttackButtonClicked each frame while this is true and a hand weapon exists, and
        /// WeaponMachineAttack keeps firing while it stays true.
        /// </summary>
        private bool _attackButtonPressed;
        /// <summary>
        /// True while a WeaponMachineAttack loop runs, so a second press cannot start a parallel
        /// loop that would double the fire rate.
        /// </summary>
        private bool _machineAttackRunning;
        private BowController _bowController;
        private SmallCrossbowController _smallCrossbowController;
        private PhotoCameraPanel _photoCameraPanel;

        public bool WeaponChanging;
        /// <summary>
        /// Set on the first frame that sprinting drains RunLevel to zero, so the hands drop to an
        /// idle animation once and not on every following frame. It is cleared whenever the player
        /// is not sprinting.
        /// </summary>
        public bool _runLevelFulled;

        public string MyParticipantId;
        /// <summary>
        /// Opponent views keyed by participant id and filled by SetupMultiplayerGame. The
        /// dictionary is null until then, and DoMultiplayerUpdate reads that null as a sign that
        /// setup is still due.
        /// </summary>
        private Dictionary<string, OpponentViewController> _opponentScripts;
        public bool MultiplayerReady { get; private set; }

        void Start()
        {
            RainObject.SetActive(false);
        }

        /// <summary>
        /// The base Init gets the manager first. The inventory is then created before the HUD and
        /// the panels because QuickslotsPanel and InventoryPanel bind to it through SetInventory.
        /// </summary>
        public override void Init(GameManager gameManager = null)
        {
            GameManager = gameManager;

            base.Init(GameManager);

            // The camera comes from the FpsControls camera pivot. WeaponAttack raycasts from it
            // and GrenadeAttack throws along its forward direction.
            _playerCamera = gameObject.GetComponent<FpsControls>().CameraPivot.gameObject.GetComponent<Camera>();

            //main multiplayer controller
            LocalMultiplayerController = new MultiplayerController(GameManager) {UpdateListener = this};

            Inventory = new Inventory();
            Inventory.Init(this);

            //attach Main Hud
            MainHud = GameManager.ResourcesManager
                .AddChild(UIRoot.list[0].gameObject, GameResourcesPaths.MainHudPrefab)
                .GetComponent<PlayerMainHUD>();
            MainHud.Init(GameManager, this);

            QuickslotsPanel = MainHud.GetComponentInChildren<QuickslotsPanel>();
            QuickslotsPanel.Init(GameManager);
            QuickslotsPanel.SetInventory(Inventory);

            // Each panel is created through ShowView and hidden right away. It then exists for
            // later Show and Hide toggles without appearing when the game starts.
            InventoryPanel = GameManager.DisplayManager.ShowView(GameResourcesPaths.InventoryPanelPrefab) as InventoryPanel;
            InventoryPanel.Init(GameManager);
            InventoryPanel.SetInventory(Inventory);
            InventoryPanel.Hide();

            // The box panel gets no inventory here. UseButtonClicked binds the inventory of
            // whichever box the player opens.
            InventoryBoxPanel = GameManager.DisplayManager.ShowView(GameResourcesPaths.InventoryBoxPanelPrefab) as InventoryPanel;
            InventoryBoxPanel.Init(GameManager);
            InventoryBoxPanel.Hide();

            EquipmentPanel = GameManager.DisplayManager.ShowView(GameResourcesPaths.EquipmentPanelPrefab) as EquipmentPanel;
            EquipmentPanel.Init(GameManager);
            EquipmentPanel.Hide();

            MoveController = gameObject.GetComponent<FpsControls>();

            WeaponInteractionPoint = HandWeaponContactPoint.GetComponent<WeaponInteractionPoint>();

            //Construction settings

            EnableConstructionMode(IsConstructionMode);
            ConstructionHeightMod = 0;

            //fire settings
            FireWeaponController.Init(GameManager);
            
            // Runs alongside the game. It does anything only on a first run.
            StartCoroutine(DelayShowInventory());

            _initialized = true;

        }
        /// <summary>
        /// Returns at once unless the FirstRun preference is true. Otherwise it waits 15 seconds,
        /// plays a sound and opens the inventory with equipment. ShowInventory toggles, so the
        /// IsShowing check keeps this from closing a panel the player already opened.
        /// </summary>
        IEnumerator DelayShowInventory()
        {
            if(!PlayerPrefbsManager.IsTrue("FirstRun"))
                yield break;
            yield return new WaitForSeconds(15f);
            GameManager.SoundManager.PlaySound("write_diary", null, 0.8f);
            if(!InventoryPanel.IsShowing)
                ShowInventory();
        }
        /// <summary>
        /// The method makes damage to player.
        /// </summary>
        /// <param name="damage">Damage.</param>
        public void MakeDamage(float damage)
        {
            // Percentage of the damage that gets through. Each of the four equipment slots whose
            // item has a damage-resistance effect subtracts its EffectPoints from this value.
            float modifier = 100f;

            if (Inventory.BootsSlot != null && Inventory.BootsSlot.Item != null && Inventory.BootsSlot.Item.ItemEffect is ItemEffectDamageResistance)
                modifier -= Inventory.BootsSlot.Item.ItemEffect.EffectPoints;

            if (Inventory.VestSlot != null && Inventory.VestSlot.Item != null && Inventory.VestSlot.Item.ItemEffect is ItemEffectDamageResistance)
                modifier -= Inventory.VestSlot.Item.ItemEffect.EffectPoints;

            if (Inventory.HatSlot != null && Inventory.HatSlot.Item != null && Inventory.HatSlot.Item.ItemEffect is ItemEffectDamageResistance)
                modifier -= Inventory.HatSlot.Item.ItemEffect.EffectPoints;

            if (Inventory.PantsSlot != null && Inventory.PantsSlot.Item != null && Inventory.PantsSlot.Item.ItemEffect is ItemEffectDamageResistance)
                modifier -= Inventory.PantsSlot.Item.ItemEffect.EffectPoints;

            // For example, boots with 20 points and a vest with 30 give a modifier of 50, so a hit
            // of 10 removes 10 * 50 * 0.01 = 5 health.
            Health -= damage * modifier * 0.01f;

            ShowDamageEffect();
        }

        public void ShowDamageEffect()
        {
            // An effect already running is stopped first, so the new one starts from zero alpha
            // instead of two coroutines tweening the same sprite.
            if(BloodAnimationPlayed && _bloodAnimationCoroutine != null)
            {
                BloodAnimationPlayed = false;
                StopCoroutine(_bloodAnimationCoroutine);
            }
            _bloodAnimationCoroutine = StartCoroutine(ShowDamageEffectAnimation());
        }

        /// <summary>
        /// Stops a running blood effect without starting another. CheckIfDead calls this before it
        /// destroys the HUD, so the coroutine stops before that happens and never reaches the HUD's
        /// blood sprite afterwards.
        /// </summary>
        public void StopDamageEffect()
        {
            if (BloodAnimationPlayed && _bloodAnimationCoroutine != null)
            {
                BloodAnimationPlayed = false;
                StopCoroutine(_bloodAnimationCoroutine);
            }
        }

        /// <summary>
        /// Fades the blood sprite in over 0.2 seconds and out over 0.4 seconds, then hides it.
        /// BloodAnimationPlayed stays true for those 0.6 seconds, which tells ShowDamageEffect and
        /// StopDamageEffect that there is a coroutine to stop.
        /// </summary>
        IEnumerator ShowDamageEffectAnimation()
        {
            BloodAnimationPlayed = true;
            GameManager.SoundManager.PlaySound("player_hurt");
            if (!MainHud.BloodEffectSprite.gameObject.activeSelf)
                MainHud.BloodEffectSprite.gameObject.SetActive(true);
            var blood = MainHud.BloodEffectSprite;

            blood.alpha = 0f;
            TweenAlpha.Begin(blood.gameObject, 0.2f, 1f);
            yield return new WaitForSeconds(0.2f);

            TweenAlpha.Begin(blood.gameObject, 0.4f, 0f);
            yield return new WaitForSeconds(0.4f);

            MainHud.BloodEffectSprite.gameObject.SetActive(false);

            BloodAnimationPlayed = false;

        }

        /// <summary>
        /// Gives back energy for time spent away. SleepTime keeps the raw seconds. Energy grows by
        /// seconds * 0.027777778, doubled on a bed, and is capped at 100. For example, 3600 seconds
        /// away adds about 100 energy, and on a bed 1800 seconds is enough for the same gain.
        /// </summary>
        public void RefreshPlayerEnergy(TimeSpan timeSinceLastLogout, bool onBed)
        {
            SleepTime = timeSinceLastLogout.TotalSeconds;
            
            float secCoef = 0.027777778f;
            if(onBed)
                secCoef *= 2f;
            Energy += (float)timeSinceLastLogout.TotalSeconds * secCoef;
            if (Energy > 100f)
            {
                Energy = 100f;
            }

            // The localized format gets the days, hours and minutes parts of the time away, in
            // that order. When the AnotherPlayerIslands preference is set, a different localized
            // message is shown instead.
            string infoStr = string.Format(Localization.Get("fell_asleep_time"), timeSinceLastLogout.Days, timeSinceLastLogout.Hours, timeSinceLastLogout.Minutes);

            MainHud.InfoLog.ShowText(!PlayerPrefbsManager.IsTrue("AnotherPlayerIslands")? infoStr : Localization.Get("you_move_another_player_island"), -1f, InfoLogTextColor.Green);
        }

        /// <summary>
        /// Overrides the base poisoning effect. It waits 1 second, then runs the same 0.2-second
        /// fade-in and 0.4-second fade-out as the blood effect. It does nothing if the HUD has no
        /// poisoning sprite.
        /// </summary>
        protected override IEnumerator ShowPoisoningEffectAnimation()
        {
            yield return new WaitForSeconds(1f);
            UISprite effect = MainHud.PoisoningEffectSprite;

            if(effect != null)
            {
                if (!MainHud.PoisoningEffectSprite.gameObject.activeSelf)
                    MainHud.PoisoningEffectSprite.gameObject.SetActive(true);

                effect.alpha = 0f;
                TweenAlpha.Begin(effect.gameObject, 0.2f, 1f);
                yield return new WaitForSeconds(0.2f);


                TweenAlpha.Begin(effect.gameObject, 0.4f, 0f);
                yield return new WaitForSeconds(0.4f);


                MainHud.PoisoningEffectSprite.gameObject.SetActive(false);
            }
            
        }

        protected override void OnUpdate(float deltaTime)
        {
            // Nothing runs until Init has finished, and nothing but the match updates runs after
            // death. While asleep, the stats are frozen and no input is processed.
            if(!_initialized)
                return;
            DoMultiplayerUpdate();
            if (IsDead)
                return;
            if(CheckSleepCondition())
                return;

            // The base update runs only while the player is alive and awake. It is skipped on
            // frames that return early above.
            base.OnUpdate(deltaTime);

            // Stats change before the checks below, so the frame that brings Health or Energy to
            // zero is the frame that triggers death or sleep. Death is checked first, so if both
            // reach zero in the same frame, the player dies instead of falling asleep.
            UpdateMainPlayerStats(deltaTime);

            if(CheckIfDead())
                return;

            if (CheckIfFellAsleep())
                return;

            if (AutoAimMode)
                UpdateAutoAim();

            //Get item
            UpdateGetItem();

            // The current action moves on before input is read. An action that finishes this frame
            // frees _currentPlayerAction, so the held-attack click at the end of this method can
            // start the next one in the same frame.
            UpdatePlayerActions();

            CheckControls();
            CheckUseButton();
            CheckRaycastTimer(deltaTime);
            CheckConstructionTemplateUpdate();
            CheckConstructionModeUpdate();

            // While the button is held with a weapon in hand, attack is clicked every frame.
            // AttackButtonClicked returns early while an action is still playing, so melee swings
            // repeat at the pace of the action, not the frame rate.
            if (_attackButtonPressed && CurrentHandWeapon != null)
                AttackButtonClicked(null);

        }

        /// <summary>
        /// Returns true while the player is asleep with Energy at 5 or below, which freezes the
        /// rest of OnUpdate. Sleep starts at Energy 0 in CheckIfFellAsleep and ends here only above
        /// 5. UpdateMainPlayerStats is skipped while asleep, so Energy must be raised by other
        /// code, such as RefreshPlayerEnergy, before the player wakes.
        /// </summary>
        bool CheckSleepCondition()
        {
            if (IsSleeping)
            {
                if (Energy > 5f)
                {
                    IsSleeping = false;
                    MainHud.gameObject.SetActive(true);
                    MoveController.Locked = false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        void UpdatePlayerActions()
        {
            if (_currentPlayerAction != null)
            {
                // Actions advance with the frame's Time.deltaTime, not with the value passed to
                // OnUpdate.
                _currentPlayerAction.OnUpdate(Time.deltaTime);

                if (_currentPlayerAction.IsDone)
                    _currentPlayerAction = null;
            }
        }

        /// <summary>
        /// Energy, Hunger and Thirst fall at 0.05, 0.06 and 0.07 per second. From 100, energy runs
        /// out after 2000 seconds and thirst after about 1429. Each stat is clamped to 0 on the
        /// frame after it crosses zero, so for one frame a value can sit slightly below 0.
        /// </summary>
        void UpdateMainPlayerStats(float deltaTime)
        {
            if(Energy > 0f)
            {
                Energy -= Time.deltaTime * 0.05f; //Energy decreasing
            }
            else
            {
                Energy = 0f;
            }

            if (Hunger > 0f)
                Hunger -= Time.deltaTime * 0.06f; //Hunger decreasing
            else
            {
                Hunger = 0f;
            }

            if (Thirst > 0f)
                Thirst -= Time.deltaTime * 0.07f; //Thirst decreasing
            else
            {
                Thirst = 0f;
            }

            // These drains add up. A player who is starving, thirsty and out of oxygen at once
            // loses the sum of the three rates every second.
            if (Hunger <= 0f)
            {
                Health -= deltaTime * HungerLifeDecSpeed;
            }

            if (Thirst <= 0f)
            {
                Health -= deltaTime * ThirstLifeDecSpeed;
            }

            if (O2Level <= 0f)
            {
                Health -= deltaTime * O2LifeDecSpeed;
            }

            // Underwater, oxygen drops 5 per second, so a full tank lasts 20 seconds. Above water
            // it refills at 10 per second, 10 seconds from empty. As with the stats above, the
            // clamp to 0 or 100 happens on the next frame.
            if (IsUnderWater)
            {
                if (O2Level > 0f)
                    O2Level -= deltaTime * 5f;
                else
                {
                    O2Level = 0f;
                }
            }
            else
            {
                if (O2Level < 100f)
                    O2Level += deltaTime * 10f;
                else
                {
                    O2Level = 100f;
                }
            }

            // Sprinting drains RunLevel at 4 per second, so a full bar of 100 lasts 25 seconds.
            // Once it is empty, speed is forced back to the walking value of 4 that
            // SprintButtonPressed also uses. Not sprinting refills it at 6 per second, about 17
            // seconds from empty.
            if (MoveController.RunMode)
            {
                if (RunLevel > 0f)
                {
                    RunLevel -= deltaTime * 4;
                }
                else
                {
                    RunLevel = 0f;
                    MoveController.Speed = 4f;

                    if (!_runLevelFulled)
                    {
                        _runLevelFulled = true;

                        // With a torch the hands always go to IdleWeaponWidthTorch. Without one, a
                        // non-Bow weapon gives IdleWeapon and everything else gives EmptyIdle.
                        if(CurrentHandWeapon != null && CurrentHandWeaponModel.Name != "Bow")
                        {
                            if (CurrentTorch != null)
                            { SetHandsAnimation(HandsStates.IdleWeaponWidthTorch); }
                            else
                            { SetHandsAnimation(HandsStates.IdleWeapon); }  
                        }
                        else
                        {
                            if (CurrentTorch != null)
                            { SetHandsAnimation(HandsStates.IdleWeaponWidthTorch); }  
                            else
                            { SetHandsAnimation(HandsStates.EmptyIdle); }
                        }
                        
                    }
                    
                }
            }
            else
            {
                if(RunLevel < 100f)
                {
                    RunLevel += deltaTime * 6;
                }
                else
                {
                    RunLevel = 100f;
                }
                
                

                _runLevelFulled = false;
            }
        }

        /// <summary>
        /// On zero health, IsDead makes later OnUpdate calls stop right after the multiplayer send.
        /// The blood effect stops before the HUD it draws on is destroyed. Movement is locked, the
        /// AfterDeathPanel prefab is loaded from Resources and shown, and the camera plays the
        /// death animation.
        /// </summary>
        bool CheckIfDead()
        {
            if (Health <= 0f)
            {
                IsDead = true;
                StopDamageEffect();
                Destroy(MainHud.gameObject);
                MoveController.Locked = true;

                //show dead menu here
                var asset = Resources.Load<GameObject>("Prefabs/UI/AfterDeathPanel");
                var afterDeathPanel = GameManager.DisplayManager.ShowView(asset);
                afterDeathPanel.Init(GameManager);
                MoveController.MainCameraFootStepAnimation.Play("PlayerDied");
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// When energy runs out, the player is put to sleep and movement is locked, and the
        /// fell-asleep panel is shown. CheckSleepCondition ends the sleep later.
        /// </summary>
        bool CheckIfFellAsleep()
        {
            if (Energy <= 0f)
            {
                IsSleeping = true;
                MoveController.Locked = true;

                var asset = Resources.Load<GameObject>("Prefabs/UI/FellAsleepPanel");
                var fellAsleepPanel = GameManager.DisplayManager.ShowView(asset);
                fellAsleepPanel.Init(GameManager);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The first Space press also switches to keyboard controls and adds the
        /// KeyboardInputController component once. From then on that component handles input every
        /// frame while KeyControls stays true.
        /// </summary>
        private void CheckControls()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                JumpButtonClicked(null);
                MoveController.KeyControls = true;

                if (_keyboardInputController == null) _keyboardInputController = gameObject.AddComponent<KeyboardInputController>();
            }
            if (MoveController.KeyControls)
            {
                if (_keyboardInputController != null) _keyboardInputController.ProcessInput(this);
            }
        }

        /// <summary>
        /// Works as a toggle. If an object is already held, it is placed and the method returns
        /// false. Otherwise a 5-unit ray from the screen centre looks for an IMoveable that is not
        /// LockMove, and the method returns true only when that object's Grab accepts this player.
        /// </summary>
        bool GrabItem()
        {
            if (_currentMoveableObj != null)
            {
                _currentMoveableObj.Place();
                _currentMoveableObj = null;
                return false;
            }
            Ray itemRay = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;

            if (Physics.Raycast(itemRay, out hit, 5f))
            {
                if (hit.collider != null)
                {
                    MainHud.InteractionLabel.text = String.Empty;

                    IMoveable moveableObj = hit.collider.gameObject.GetComponent<IMoveable>();
                    if (moveableObj != null)
                    {
                        if (!moveableObj.LockMove)
                        {
                            if (moveableObj.Grab(this))
                            {
                                _currentMoveableObj = moveableObj;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        private void CheckRaycastTimer(float deltaTime)
        {
            // Raycasts only when the countdown has gone below zero. Otherwise the countdown is
            // lowered by this frame's time.
            if (_raycastTimer < 0f) //check interval 
            {
                Ray itemRay = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit hit;

                if (Physics.Raycast(itemRay, out hit, 5f))
                {
                    if (hit.collider != null)
                    {
                        MainHud.InteractionLabel.text = String.Empty;

                        // The checks run in order and each match overwrites the label. An
                        // InventoryBox name beats a WorldItem name, which beats a spawner's
                        // resource type. A world item shows its localized name when one is set, or
                        // its ItemType when it is not.
                        CraftResourceSpawner spawner = hit.collider.gameObject.GetComponent<CraftResourceSpawner>();
                        if (spawner != null)
                        {
                            MainHud.InteractionLabel.text = spawner.ResourceType.ToString();
                        }

                        WorldItem worldItem = hit.collider.gameObject.GetComponent<WorldItem>();
                        if (worldItem != null)
                        {
                            MainHud.InteractionLabel.text = !string.IsNullOrEmpty(worldItem.LocalizationName)? Localization.Get(worldItem.LocalizationName) : worldItem.ItemType;
                        }

                        InventoryBox inventoryBox = hit.collider.gameObject.GetComponent<InventoryBox>();
                        if (inventoryBox != null)
                        {
                            MainHud.InteractionLabel.text = inventoryBox.Name;
                        }

                    }
                    else
                    {
                        MainHud.InteractionLabel.text = String.Empty;
                    }
                }
                else
                {
                    MainHud.InteractionLabel.text = String.Empty;
                }
                _raycastTimer = 1f; //Set default interval
            }
            else
            {
                _raycastTimer -= deltaTime;
            }
        }

        /// <summary>
        /// When player has construction template it searches the materials and update the ConstructionTemplate position
        /// </summary>
        private void CheckConstructionTemplateUpdate()
        {
            // Runs only while a construction template exists and the last selected item is a
            // ConstructionItem. A 20-unit ray positions the preview. On terrain it snaps to the
            // grid height. On a placer of the matching type it copies the placer's position and
            // rotation, and on a placer of another type it stays where it was. On any other
            // collider, or with no hit, it is parked at DropObjectSpawnPlace.
            if (ConstructionTemplate != null && PrevSelectedItem is ConstructionItem)
            {
                var constrItem = PrevSelectedItem as ConstructionItem;
                Ray itemRay = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit hit;

                if (Physics.Raycast(itemRay, out hit, 20f))
                {
                    var boxCollider = hit.collider as BoxCollider;
                    if (hit.collider is TerrainCollider)
                    {
                        ConstructionTemplate.transform.position = hit.point;

                        Vector3 lPos = ConstructionTemplate.transform.localPosition;

                        lPos = ConstructionManager.GetConstrItemPos(PrevSelectedItem as ConstructionItem, lPos);

                        // The height is floored, lifted by 2 and then offset by
                        // ConstructionHeightMod. For example, a y of 3.7 from GetConstrItemPos
                        // becomes 3, then 5, then 6 with a modifier of 1. Foundation placement in
                        // AttackButtonClicked uses the same steps, so the preview matches where
                        // the foundation lands.
                        lPos.y = Mathf.FloorToInt(lPos.y);
                        lPos.y += 2f;
                        lPos.y += ConstructionHeightMod;

                        ConstructionTemplate.transform.localPosition = lPos;
                    }
                    //if aiming at other placer allow to place objet
                    else if (boxCollider != null)
                    {
                        var placer = boxCollider.GetComponent<ConstructionObjectPlaceController>();
                        if (placer != null)
                        {
                            if (constrItem.ConstructionType == placer.ConstrObjType)
                            {
                                ConstructionTemplate.transform.position = placer.transform.position;
                                ConstructionTemplate.transform.localRotation = placer.transform.localRotation;
                            }
                        }
                        else
                        {
                            ConstructionTemplate.transform.position = DropObjectSpawnPlace.transform.position;
                        }
                    }
                    else
                    {
                        ConstructionTemplate.transform.position = DropObjectSpawnPlace.transform.position;
                    }
                }
                else
                {
                    ConstructionTemplate.transform.position = DropObjectSpawnPlace.transform.position;
                }
            }
        }

        /// <summary>
        /// Construction mode follows whether a template exists. EnableConstructionMode is called
        /// only when the mode changes, not on every frame.
        /// </summary>
        private void CheckConstructionModeUpdate()
        {
            if (ConstructionTemplate != null)
            {
                if (!IsConstructionMode)
                {                    
                    IsConstructionMode = true;
                    EnableConstructionMode(IsConstructionMode);
                }
            }
            else
            {
                if (IsConstructionMode)
                {
                    IsConstructionMode = false;
                    EnableConstructionMode(IsConstructionMode);
                }
            }
        }

        /// <summary>
        /// Tells a hold from a tap. While the button is pressed, time builds up and fills the HUD
        /// button. Passing the threshold grabs an object and ends the press early. Once released, a
        /// press shorter than the threshold counts as a tap and calls UseButtonClicked.
        /// </summary>
        private void CheckUseButton()
        {
            if (IsUseButtonPressed)
            {
                _useButtonPressTime += Time.deltaTime;


                MainHud.UseButton.FillSprite.fillAmount = _useButtonPressTime / UseButtonPressTreshold;

                if (_useButtonPressTime > UseButtonPressTreshold)
                {
                    // After a grab IsUseButtonPressed is false but the time held is still above 1.
                    // The next frame therefore takes the release branch, skips the tap because the
                    // time is not below the threshold, and sets it back to zero.
                    GrabItem();
                    MainHud.UseButton.FillSprite.fillAmount = 0f;
                    IsUseButtonPressed = false;
                }
            }
            else
            {
                if (_useButtonPressTime > 0f)
                {
                    if (_useButtonPressTime < UseButtonPressTreshold)
                        UseButtonClicked(null);
                    MainHud.UseButton.FillSprite.fillAmount = 0f;
                    _useButtonPressTime = 0f;
                }
            }
        }

        /// <summary>
        /// Only records the button state. CheckUseButton decides on the next frames whether the
        /// press was a tap or a hold.
        /// </summary>
        public void UseButtonPressed(GameObject go, bool pressed)
        {
            IsUseButtonPressed = pressed;
        }

        /// <summary>
        /// A tap first drops any held object. If the box panel is open, the tap closes it together
        /// with the inventory and equipment panels. Otherwise a 5-unit ray from the screen centre,
        /// on every layer except layer 4, decides what is used.
        /// </summary>
        public void UseButtonClicked(GameObject go)
        {
            if(_currentMoveableObj != null)
            {
                 _currentMoveableObj.Place();
                _currentMoveableObj = null;

            }
            else
            {
                //hide inventory box
                if(InventoryBoxPanel.IsShowing)
                {
                    InventoryBoxPanel.Hide();
                    InventoryPanel.Hide();
                    EquipmentPanel.Hide();
                    return;
                }

                Ray useRay = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit hit;

                int layerMask = 1 << 4;
                layerMask = ~layerMask;
                if (Physics.Raycast(useRay, out hit, 5f, layerMask))
                {
                    if (hit.collider != null)
                    {

                        // An interactive component takes priority, and boxes and world items are
                        // checked only when there is none. The message key is read before Use
                        // runs, and a null key falls back to the missing-skills message.
                        InteractivePanel = hit.collider.gameObject.GetComponent<IBaseInteractive>();
                        if (InteractivePanel != null)
                        {
                            string strError = InteractivePanel.IsNotUsingLocalization;
                            if (!InteractivePanel.Use())
                            {
                                MainHud.InfoLog.ShowText(Localization.Get(strError ?? "ui-dont_have_skills_to_use"), -1f, InfoLogTextColor.Yellow);
                            }
                        }
                        else
                        {
                            InventoryBox inventoryBox = hit.collider.gameObject.GetComponent<InventoryBox>();
                            if (inventoryBox != null)
                            {
                                // The box's inventory is bound to the box panel, which opens next
                                // to the player's inventory without the equipment panel.
                                InventoryBoxPanel.SetInventory(inventoryBox.GetInventory());
                                InventoryBoxPanel.Show();
                                ShowInventory(false);
                                InventoryBoxPanel.Refresh();
                            }


                            WorldItem worldItem = hit.collider.gameObject.GetComponent<WorldItem>();
                            if (worldItem != null)
                            {
                                // The item is taken out of the world only if Inventory.Add accepts
                                // it. In that case a condition switcher is triggered, the world
                                // object is removed and the HUD shows the icon and amount. If the
                                // inventory is full, the player is told and the item stays where
                                // it is.
                                ItemHolder itemHolder = worldItem.Get();
                                if (Inventory.Add(itemHolder))
                                {
                                    var conditionSwitcher = worldItem as WorldItemConditionSwitcher;
                                    if (conditionSwitcher)
                                        conditionSwitcher.ActivateCondition();
                                    GameManager.WorldObjectsCreator.RemoveWorldItem(worldItem);
                                    //ADD FRAME SHOWING THAT ITEM WAS GRABED
                                    MainHud.ShowAddToInventoryItem(itemHolder.Item.IconSprite, itemHolder.Amount);
                                }
                                else
                                {
                                    MainHud.InfoLog.ShowText(Localization.Get("no_place_in_inventory"), -1f, InfoLogTextColor.Red);
                                }
                            }
                        }
                    }
                }

            }
            

        }

        public void InventoryButtonClicked(GameObject go)
        {
            ShowInventory();
        }

        /// <summary>
        /// Toggles the panels. If the inventory is open, it closes along with the equipment panel.
        /// If it is closed, it opens and is refreshed, and the equipment panel opens only when
        /// withEquipment is true.
        /// </summary>
        public void ShowInventory(bool withEquipment = true)
        {
            if(InventoryPanel.IsShowing)
            {
                //hide Inventory panel and Equipment panel
                InventoryPanel.Hide();
                EquipmentPanel.Hide();
            }
            else
            {
                InventoryPanel.Show();
                InventoryPanel.Refresh();

                //show or not show Equipment panel
                if (withEquipment)
                {
                    EquipmentPanel.Show();
                }
            }
            
        }

        public void JumpButtonClicked(GameObject go)
        {
            MoveController.Jump = true;

        }

        public void SprintButtonPressed(GameObject go, bool pressed)
        {
            // Sprinting is allowed only while the button is held and some RunLevel is left. Speed
            // is 8 when sprinting and 4 otherwise.
            bool valid = pressed && RunLevel > 0;

            MoveController.Speed = valid ? 8f : 4f;
            MoveController.RunMode = valid;
        }

        public void StatsButtonClicked(GameObject go)
        {
            MainHud.ToggleView();
        }

        /// <summary>
        /// Records the held state. For the Mp44 and the Sten it also starts an automatic firing
        /// loop, with 0.12 and 0.15 seconds between shots. For example, holding the Mp44 for 1
        /// second fires at 0, 0.12 and so on up to 0.96 seconds, 9 shots if there is ammo.
        /// AttackButtonClicked returns early for these two names, so a tap does not fire an extra
        /// shot.
        /// </summary>
        public void AttackButtonPressed(GameObject go, bool state)
        {
            _attackButtonPressed = state;
            if (QuickslotsPanel.ActiveSlot != null && QuickslotsPanel.ActiveSlot.Item != null)
            {
                if(QuickslotsPanel.ActiveSlot.Item.Item.Name == "Mp44")
                {
                    StartCoroutine(WeaponMachineAttack(typeof(Mp44Ammo), 0.12f, 
                                QuickslotsPanel.ActiveSlot.Item.Item.DamagePoints));
                }
                else if (QuickslotsPanel.ActiveSlot.Item.Item.Name == "Sten")
                {
                    StartCoroutine(WeaponMachineAttack(typeof(StenAmmo), 0.15f, 
                                QuickslotsPanel.ActiveSlot.Item.Item.DamagePoints));
                }
            }

        }

        /// <summary>
        /// Handles a single attack press by the active quickslot item's name. Nothing starts while
        /// an earlier hand or melee action is still playing.
        /// </summary>
        public void AttackButtonClicked(GameObject go)
        {
            if (_currentPlayerAction != null)
                return;
            //set default hand attack or construction item place
            if (QuickslotsPanel.ActiveSlot == null || QuickslotsPanel.ActiveSlot.Item == null) //who attacks by the hands
            {
                // With nothing in the active slot, any construction template is removed and a hand
                // attack action starts.
                if (ConstructionTemplate != null)
                {
                    Destroy(ConstructionTemplate.gameObject);
                    MainHud.EnableConstructionHelpButtons(false);
                    ConstructionTemplate = null;
                }
                SetHandsAnimation(HandsStates.RightHandBit);
                _currentPlayerAction = new HandAttack();
                _currentPlayerAction.Init();

                return;
            }
            

            if (QuickslotsPanel.ActiveSlot.Item.Item.Name == "CameraItem")
            {
                // The photo panel is created once. Its save handler is attached only at creation,
                // so repeated clicks do not stack handlers. Later clicks only show the panel
                // again.
                if (_photoCameraPanel == null)
                {
                    var asset = Resources.Load<GameObject>("Prefabs/UI/PhotoCameraPanel");

                    _photoCameraPanel = GameManager.DisplayManager.ShowView(asset) as PhotoCameraPanel;
                    _photoCameraPanel.Init(GameManager);
                    _photoCameraPanel.OnClickSave += delegate(bool toFacebook)
                    {
                        StartCoroutine(GameManager.MakePhotography(MainHud.InfoLog, toFacebook));
                    };

                }
                if (!_photoCameraPanel.IsShowing)
                    _photoCameraPanel.Show();
                return;
            }

            if (QuickslotsPanel.ActiveSlot.Item.Item.Name == "Bow")
            {
                BowAttack();
                return;
            }

            if (QuickslotsPanel.ActiveSlot.Item.Item.Name == "Fishrod")
            {
                // The fishrod branch, and the melee branch below it, do not return. Control goes
                // on to the construction and ground-placement checks after this if-else.
                UseFishRod();
            }
            else
            {
                if (QuickslotsPanel.ActiveSlot.Item.Item.Name == "SmallCorssbow")
                {
                    CrossbowAttack();
                    return;
                }

                if(QuickslotsPanel.ActiveSlot.Item.Item.Name == "Colt")
                {
                    WeaponAttack(typeof(Ammo45Acp), QuickslotsPanel.ActiveSlot.Item.Item.DamagePoints);
                    return;
                }

                if (QuickslotsPanel.ActiveSlot.Item.Item.Name == "Carbine")
                {
                    WeaponAttack(typeof(CarabineAmmo), QuickslotsPanel.ActiveSlot.Item.Item.DamagePoints);
                    return;
                }

                if(QuickslotsPanel.ActiveSlot.Item.Item.Name == "Luger")
                {
                    WeaponAttack(typeof(LugerAmmo), QuickslotsPanel.ActiveSlot.Item.Item.DamagePoints);
                    return;
                }

                if(QuickslotsPanel.ActiveSlot.Item.Item.Name == "Mp44" || QuickslotsPanel.ActiveSlot.Item.Item.Name == "Sten")
                {
                    return;
                }

                if (QuickslotsPanel.ActiveSlot.Item.Item.Name == "Grenade")
                {
                    StartCoroutine(GrenadeAttack(QuickslotsPanel.ActiveSlot.Item.Item.DamagePoints));
                    return;
                }

                if(QuickslotsPanel.ActiveSlot.Item.Item.Name == "C4")
                {
                    C4Attack();
                    return;
                }

                //weapon  by active hands
                SetHandsAnimation(CurrentTorch != null ? HandsStates.AttackWeaponWithTorch : HandsStates.AttackWeapon);
                _currentPlayerAction = new MeleeAttack();
                _currentPlayerAction.Init();
                (_currentPlayerAction as MeleeAttack).OnAttackTime += OnMeleeAttack;
            }


            // production
            var constrItem = QuickslotsPanel.ActiveSlot.Item.Item as ConstructionItem;
            if (constrItem != null)
            {
                Ray itemRay = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit hit;

                int layerMask = 1 << 4;
                layerMask = ~layerMask;
                if (Physics.Raycast(itemRay, out hit, 20f, layerMask)) //hit collider
                {
                    //place construction element
                    var constrPlace = hit.collider.GetComponent<ConstructionObjectPlaceController>();
                    if (constrPlace != null && constrItem.ConstructionType == constrPlace.ConstrObjType)
                    {
                        // The stage controller sits on the placer's parent object, and CanPlace
                        // decides whether that slot can take a part.
                        var constrCont = constrPlace.gameObject.transform.parent.gameObject.GetComponent<ConstructionStageController>();
                        if (constrCont.CanPlace(hit.collider as BoxCollider))
                        {
                            GameObject constr = Resources.Load<GameObject>(constrItem.ConstructionPrefab);
                            // The part is created at the hit point. Then any door or window prefab
                            // is attached and the part is registered with the stage controller.
                            // Finally it is moved to the placer collider's exact position and
                            // rotation.
                            GameObject constrBase = Instantiate(constr, hit.point, Quaternion.identity);
                            var constPartMark = constrBase.GetComponent<ConstructionPartMarker>();
                            AddAdditionalConstrItem(constPartMark, constrItem.AdditionalItemPrefab);

                            constrCont.SetConstructionPart(constrBase, hit.collider as BoxCollider);

                            constrBase.transform.position = hit.collider.transform.position;
                            constrBase.transform.localRotation = hit.collider.transform.localRotation;

                            
                            // One item is used. If the slot is now empty, the preview template and
                            // the construction help buttons are removed.
                            QuickslotsPanel.ActiveSlot.Item.ChangeAmount(-1);
                            InventoryPanel.Refresh();
                            QuickslotsPanel.Refresh();
                            if (QuickslotsPanel.ActiveSlot == null || QuickslotsPanel.ActiveSlot.Item == null)
                            {
                                Destroy(ConstructionTemplate);
                                MainHud.EnableConstructionHelpButtons(false);
                            }

                            return;
                        }

                    }
                    if(constrItem.ConstructionType == EnumConstructionItemType.Foundation)
                    {
                        // The free-spot check uses the template's local position, so this path
                        // needs the ConstructionTemplate that ChangeWeapon creates when a
                        // construction item is selected.
                        if(!GameManager.ConstructionManager.IsPlaceBusy(ConstructionTemplate.transform.localPosition))
                        {
                            var constrItemInHands = QuickslotsPanel.ActiveSlot.Item.Item as ConstructionItem;

                            var stand = Resources.Load<GameObject>(constrItem.ConstructionPrefab);
                            GameObject standObj = Instantiate(stand, hit.point, Quaternion.identity);
                            standObj.transform.position = hit.point;

                            Vector3 lPos = standObj.transform.localPosition;
                            //use visible value
                            lPos = ConstructionManager.GetConstrItemPos(constrItem, lPos);
                            // The same floor, plus 2, plus ConstructionHeightMod steps as the
                            // preview in CheckConstructionTemplateUpdate, so the foundation lands
                            // where the preview showed it.
                            lPos.y = Mathf.FloorToInt(lPos.y);
                            lPos.y += 2f;
                            lPos.y += ConstructionHeightMod;

                            standObj.transform.localPosition = lPos;
                            // The square returned by PlaceFoundation is linked to its controller
                            // so that later construction-mode toggles and clears reach it, and
                            // destroying it prunes the square list. The creation is then
                            // announced to other players.
                            var cSquare = GameManager.ConstructionManager.PlaceFoundation(lPos, constrItemInHands);

                            var controller = standObj.GetComponent<ConstructionFoundationController>();
                            controller.Init(cSquare, GameManager, constrItemInHands);
                            GameManager.ConstructionManager.SqToContrLink[cSquare] = controller;
                            controller.OnDestroyAction += GameManager.ConstructionManager.RefreshMapConstructions;
                            controller.SendCreateInMPMessage();

                            QuickslotsPanel.ActiveSlot.Item.ChangeAmount(-1);
                            InventoryPanel.Refresh();
                            QuickslotsPanel.Refresh();
                            if (QuickslotsPanel.ActiveSlot == null || QuickslotsPanel.ActiveSlot.Item == null)
                            {
                                Destroy(ConstructionTemplate);
                                MainHud.EnableConstructionHelpButtons(false);
                            }
                            return;

                        }
                    }
                    
                }
            }
            // production


            //place ground placement
            var itemBase = QuickslotsPanel.ActiveSlot.Item.Item;
            
            // Ground placement needs both a placement template on the item and the live template
            // object that ChangeWeapon created. The real prefab is created at the template's
            // position and rotation, tagged with the current level name and reported to
            // GroundPlacedItemsController.
            if(!string.IsNullOrEmpty(itemBase.GroundPlacementTemplatePrefab) && CurrentGroundPlacementObject != null)
            {
                GameObject placedPrefab = Resources.Load<GameObject>(itemBase.GroundPlacementPrefab);
                var placedObject = Instantiate(placedPrefab);
                var itemController = placedObject.GetComponent<GroundItemController>() ?? placedObject.AddComponent<GroundItemController>();
                itemController.IslandName = Application.loadedLevelName;

                placedObject.transform.position = CurrentGroundPlacementObject.transform.position;
                placedObject.transform.rotation = CurrentGroundPlacementObject.transform.rotation;

                GameManager.GroundPlacedItemsController.ItemPlaced(itemBase, placedObject);

                //decrease amount of this item in inventory
                QuickslotsPanel.ActiveSlot.Item.ChangeAmount(-1);

                // When the stack runs out, the template and the rotate buttons go away, so no more
                // clicks can place the item.
                if (QuickslotsPanel.ActiveSlot.Item.Amount == 0)
                {
                    Destroy(CurrentGroundPlacementObject);
                    MainHud.EnableRotateButtons(false);
                }

                QuickslotsPanel.ActiveSlot.UpdateView();
                return;
            }

            
        }

        void UseFishRod()
        {
            if (FishrodController == null)
                return;
            FishrodController.Use();
        }

        /// <summary>
        /// AttackPlayed blocks a new shot, and nothing in this method sets it back to false, so the
        /// bow cannot fire again until other code resets it. A shot needs at least one Arrow in the
        /// inventory, wears the bow, plays the string sound and counts toward the bowman
        /// achievement.
        /// </summary>
        void BowAttack()
        {
            if (AttackPlayed) return;
            if (Inventory.GetAmountResource(typeof(Arrow)) == 0)
                return;
            ChangeDurability();
            GameManager.SoundManager.PlaySound("bowstring");
            AttackPlayed = true;
            _bowController.Attack();
            BowPlacerAnimation.Play();
            Achievements.IncrementBowman();
        }

        void CrossbowAttack()
        {
            // With no bolts the crossbow only plays a dry-fire sound. With bolts it fires only
            // when it is not reloading.
            if (Inventory.GetAmountResource(typeof(SmallBolt)) == 0)
            {
                GameManager.SoundManager.PlaySound("colt_dry");
                return;
            }
            if (!_smallCrossbowController.Reloading) _smallCrossbowController.Attack();
        }

        IEnumerator WeaponMachineAttack(Type ammoType, float delay, float damage)
        {
            // Fires once right away, then every delay seconds until the button is released. A press
            // while a loop still waits leaves that loop firing, so the weapon keeps its rate.
            if (_machineAttackRunning) yield break;
            _machineAttackRunning = true;
            while (_attackButtonPressed)
            {
                WeaponAttack(ammoType, damage);
                yield return new WaitForSeconds(delay);
            }
            _machineAttackRunning = false;
        }

        /// <summary>
        /// Does nothing while a throw is in progress or when no grenade is left. One grenade is
        /// used up and the throw animation starts. After 1 second the grenade is created at
        /// GrenadeStartPosition and pushed along the camera's forward direction. If that was the
        /// last grenade, the hands are emptied 0.6 seconds later. It explodes 1.4 seconds after
        /// that, 2 seconds after the throw.
        /// </summary>
        IEnumerator GrenadeAttack(float damage)
        {
            if(FireWeaponController.Fireing) yield break;

            if(Inventory.GetAmountResource(typeof(Grenade)) == 0) yield break;

            var item = Inventory.GetItemHolder(typeof(Grenade), 1);
            if (item != null)
            {
                UseEquipmentItem(item);
                QuickslotsPanel.Refresh();
            }

            FireWeaponController.Fire(true);
            yield return new WaitForSeconds(1f);
            //create grenade
            var grenade = Instantiate(GrenadePrefab);
            var grenadeController = grenade.GetComponent<GrenadeController>();
            grenade.transform.position = GrenadeStartPosition.position;
            grenade.transform.rotation = GrenadeStartPosition.rotation;
            grenadeController.RigidBody.AddForce(_playerCamera.transform.forward * 700f);
            yield return new WaitForSeconds(0.6f);

            if (Inventory.GetAmountResource(typeof(Grenade)) == 0)
            {
                MainHud.CurrentAmmoObject.SetActive(false);
                FireWeaponController.DisableCurrentWeapon();
                RemoveCurrentHandWeapon();
                SetHandsAnimation(HandsStates.EmptyIdle);
            }
            yield return new WaitForSeconds(1.4f);
            grenadeController.Explosion(damage, GameManager);
        }

        /// <summary>
        /// Nothing happens while reloading, and with no ammo only a dry fire plays. Otherwise the
        /// weapon wears, one round is used and the shot fires. A 500-unit ray from the player
        /// camera, on every layer except layer 4, then damages a hit hunter or animal. Other
        /// colliders take no damage here.
        /// </summary>
        private void WeaponAttack(Type ammoType, float damage, bool playSound = true)
        {
            if (FireWeaponController.Reloading)
                return;

            int amountOfAmmo = Inventory.GetAmountResource(ammoType);
            if (amountOfAmmo == 0)
            {
                FireWeaponController.Dry(playSound);
                return;
            }

            ChangeDurability();
            var item = Inventory.GetItemHolder(ammoType, 1);
            if (item != null)
            {
                UseEquipmentItem(item);
                QuickslotsPanel.Refresh();
            }
            FireWeaponController.Fire(playSound);

            Ray itemRay = _playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;
            var layer = 1 << 4;
            layer = ~layer;
            if (Physics.Raycast(itemRay, out hit, 500, layer)) //search and hit animal
            {
                var animalLink = hit.collider.gameObject.GetComponent<AnimalColliderLink>();
                if (animalLink != null)
                {
                    if(animalLink.IsHunter)
                        animalLink.Hunter.Hit(damage, hit.point);
                    else
                        animalLink.Animal.Hit(damage, hit.point);
                    
                }
            }
        }
        /// <summary>
        /// places C4 on the door the player is looking at
        /// </summary>
        private void C4Attack()
        {
            // Needs a C4 in the inventory and a door within 5 units that has the Door tag and a
            // BaseInteractiveReference. A C4 is used only when the door has none placed yet. If
            // the last one is gone afterwards, the hands are emptied, whether or not anything was
            // placed.
            if (Inventory.GetAmountResource(typeof(C4)) == 0)
                return;

            Ray damageBuildingRay = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hitDamageBuilding;

            int layerMask = 1 << 4;
            layerMask = ~layerMask;

            if (Physics.Raycast(damageBuildingRay, out hitDamageBuilding, 5f, layerMask) && hitDamageBuilding.collider != null) //search around
            {
                if (hitDamageBuilding.collider != null)
                {
                    IBaseInteractive interactive = hitDamageBuilding.collider.gameObject.GetComponent<IBaseInteractive>();
                    if (interactive != null && hitDamageBuilding.collider.gameObject.tag == "Door")
                    {
                        var doorReference = interactive as BaseInteractiveReference;
                        if (doorReference != null)
                        {
                            var rotatedDoor = doorReference.MainInteractiveObject.GetComponent<RotatedDoor>();
                            if (!rotatedDoor.C4Placed)
                            {
                                rotatedDoor.PlaceC4();
                                var item = Inventory.GetItemHolder(typeof(C4), 1);
                                if (item != null)
                                {
                                    UseEquipmentItem(item);
                                    QuickslotsPanel.Refresh();
                                }
                            }
                        }
                    }
                }
            }
            if (Inventory.GetAmountResource(typeof(C4)) == 0)
            {
                MainHud.CurrentAmmoObject.SetActive(false);
                RemoveCurrentHandWeapon();
                SetHandsAnimation(HandsStates.EmptyIdle);
            }
        }

        /// <summary>
        /// Only a door placer or a window placer is filled, and the door wins when both exist. The
        /// prefab is created, parented to the placer and set to zero local position and rotation.
        /// </summary>
        private void AddAdditionalConstrItem(ConstructionPartMarker constPartMark, string prefabName)
        {
            if (constPartMark == null || string.IsNullOrEmpty(prefabName))
                return;
            if (constPartMark.DoorPlacer != null && !string.IsNullOrEmpty(prefabName))
            {
                GameObject door = Resources.Load<GameObject>(prefabName);
                GameObject doorObj = Instantiate(door, Vector3.zero, Quaternion.identity);
                doorObj.transform.parent = constPartMark.DoorPlacer.transform;
                doorObj.transform.localPosition = Vector3.zero;
                doorObj.transform.localRotation = Quaternion.identity;
                
            }
            else if (constPartMark.WindowPlacer != null && !string.IsNullOrEmpty(prefabName))
            {
                GameObject window = Resources.Load<GameObject>(prefabName);
                GameObject windowObj = Instantiate(window, Vector3.zero, Quaternion.identity);
                windowObj.transform.parent = constPartMark.WindowPlacer.transform;
                windowObj.transform.localPosition = Vector3.zero;
                windowObj.transform.localRotation = Quaternion.identity;
            }
        }

        public void Respawn()
        {


            // A respawn is allowed only once every 120 seconds. It moves the player to the object
            // tagged RespawnPosition, or to a fixed position if there is none. A call 45 seconds
            // after the last one is refused and shows the 75 seconds still left.
            var lastRespawn = DateTime.Now.Subtract(_lastRespawnTime);

            if (lastRespawn.TotalSeconds > 120f)
            {
                _lastRespawnTime = DateTime.Now;
                var respawnPosition = GameObject.FindWithTag("RespawnPosition");
                if (respawnPosition != null) transform.localPosition = respawnPosition.transform.position;
                else
                {
                    transform.localPosition = new Vector3(940f, 16f, 860f);
                }
            }
            else
            {
                MainHud.InfoLog.ShowText("Next respawn less in " + (120f - lastRespawn.TotalSeconds) + " seconds", -1f, InfoLogTextColor.Green);
            }
            
        }

        /// <summary>
        /// Pushes the mode to every foundation controller in SqToContrLink and skips entries that
        /// are null.
        /// </summary>
        public void EnableConstructionMode(bool enableConstruction)
        {
            foreach (var contr in GameManager.ConstructionManager.SqToContrLink.Values)
            {
                if (contr != null)
                {
                    contr.EnableConstructionMode(enableConstruction);
                }
            }
        }

        private void OnMeleeAttack()
        {
            // Runs when the MeleeAttack action raises OnAttackTime, and only for an active item
            // with positive DamagePoints. A 5-unit ray, on every layer except layer 4, finds the
            // target, which must also overlap the HandWeaponContactPoint bounds. Targets are tried
            // in order: destructibles, then animals, then resource spawners.
            if (QuickslotsPanel.ActiveSlot != null && QuickslotsPanel.ActiveSlot.Item != null && QuickslotsPanel.ActiveSlot.Item.Item.DamagePoints > 0f)
            {
                Ray damageAnimalRay = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit hitDamageAnimal;

                int layerMask = 1 << 4;
                layerMask = ~layerMask;

                if (Physics.Raycast(damageAnimalRay, out hitDamageAnimal, 5f, layerMask) && hitDamageAnimal.collider != null) //search around
                {
                    if (hitDamageAnimal.collider != null)
                    {
                        var bounds = hitDamageAnimal.collider.bounds;
                        if (bounds.Intersects(HandWeaponContactPoint.bounds))
                        {
                            //check destructive things
                            IDestructibleThing destructible;
                            // A DestructibleObjReference points to the object that actually holds
                            // the destructible component, so hits on its collider damage that
                            // object.
                            var destructibleReference = hitDamageAnimal.collider.gameObject.GetComponent<DestructibleObjReference>();
                            if (destructibleReference != null)
                            {
                                destructible = destructibleReference.DestructibleObj.GetComponent<IDestructibleThing>();
                            }
                            else
                            {
                                destructible = hitDamageAnimal.collider.gameObject.GetComponent<IDestructibleThing>();
                            }
                            if (destructible != null)
                            {
                                destructible.Hit(QuickslotsPanel.ActiveSlot.Item);
                                // The remaining and maximum HP are shown only when the target
                                // survives the hit.
                                if(destructible.GetHp() > 0f)
                                    MainHud.InfoLog.ShowText("Damaged (" + destructible.GetHp().ToString("0") + "/" + destructible.GetMaxHp().ToString("0") + ")",
                                                         -1f, InfoLogTextColor.Yellow);

                                GameManager.SoundManager.PlaySound("bullet_hit_body");
                                WeaponInteractionPoint.Emit("sawdust");
                                ChangeDurability();
                                return;
                            }

                            //damaging animal
                            var animalLink = hitDamageAnimal.collider.gameObject.GetComponent<AnimalColliderLink>();
                            if (animalLink != null)
                            {
                                if(animalLink.IsHunter)
                                    animalLink.Hunter.Hit(QuickslotsPanel.ActiveSlot.Item.Item.DamagePoints, hitDamageAnimal.point);
                                else
                                {
                                    animalLink.Animal.Hit(QuickslotsPanel.ActiveSlot.Item.Item.DamagePoints, hitDamageAnimal.point);
                                    if (animalLink.Animal != null)
                                    {
                                        if (animalLink.Animal.Health <= 0f)
                                        {
                                            // Random.Range with integers excludes 100, so values 0
                                            // to 9 out of 100 give a 10% chance of a delayed voice
                                            // line after a kill.
                                            if (UnityEngine.Random.Range(0, 100) < 10)
                                            {
                                                StartCoroutine(DelayPlayPlayerSound(0.4f, 1f));
                                            }
                                        }
                                    }
                                }

                                WeaponInteractionPoint.Emit("blood");
                                GameManager.SoundManager.PlaySound("bullet_hit_body");
                                ChangeDurability();
                                return;
                            }


                        }


                    }
                }

                //mining spawner resources
                var spawner = hitDamageAnimal.collider == null ? null : hitDamageAnimal.collider.gameObject.GetComponent<CraftResourceSpawner>();
                if (spawner != null)
                {
                    if (hitDamageAnimal.collider.bounds.Intersects(HandWeaponContactPoint.bounds))
                    {
                        // Mining needs a MiningItem whose MiningTypes include the spawner's
                        // resource type. Every failed case shows the cannot-get-resource message.
                        if (QuickslotsPanel.ActiveSlot.Item.Item.MiningItem)
                        {
                            bool isContains = false;
                            foreach (var miningType in QuickslotsPanel.ActiveSlot.Item.Item.MiningTypes)
                            {
                                if (miningType == spawner.ResourceType)
                                {
                                    isContains = true;
                                }

                            }
                            if (isContains)
                            {
                                var resource = spawner.MineResource(GameManager, QuickslotsPanel.ActiveSlot.Item.Item.GetResourceFactor);
                                // A null resource means the spawner gave nothing this hit. A
                                // spawner that destroys itself when empty may only play a voice
                                // line, while other spawners report that nothing is left.
                                if (resource != null)
                                {
                                    if (Inventory.Add(resource))
                                    {
                                        MainHud.ShowAddToInventoryItem(resource.Item.IconSprite, resource.Amount);
                                        if(resource.Item.Name == "Wood")
                                        Achievements.IncrementLumberjack();
                                        else if (resource.Item.Name == "Stone")
                                            Achievements.IncrementMiner();
                                    }
                                    else
                                    {
                                        MainHud.InfoLog.ShowText(Localization.Get("no_place_in_inventory"), -1f, InfoLogTextColor.Red);
                                    }
                                }
                                else
                                {
                                    if(spawner.SelfDestroyWhenEmpty)
                                    {
                                        if (UnityEngine.Random.Range(0, 100) < 10)
                                        {
                                            StartCoroutine(DelayPlayPlayerSound(0.4f, 1f));
                                        }
                                    }
                                    else
                                    {
                                        MainHud.InfoLog.ShowText(string.Format(Localization.Get("there_not_left"), spawner.GetResourceName()), -1f, InfoLogTextColor.Yellow);
                                    }
                                }
                            }
                            else
                            {
                                MainHud.InfoLog.ShowText(Localization.Get("cant_get_resource"), -1f, InfoLogTextColor.Red);
                            }
                        }
                        else
                        {
                            MainHud.InfoLog.ShowText(Localization.Get("cant_get_resource"), -1f, InfoLogTextColor.Red);
                        }


                        // Any hit that reaches a spawner plays its mining sound, emits sawdust and
                        // wears the tool, even when no resource was gained.
                        GameManager.SoundManager.PlaySound(spawner.GetMiningSound());
                        WeaponInteractionPoint.Emit("sawdust");
                        ChangeDurability();
                        return;
                    }
                }


            }
        }

        /// <summary>
        /// Waits for the delay, then picks one of three voice lines from a number between 0 and 99.
        /// Values 0 to 30 (31%) play the first, 31 to 69 (39%) the second and 70 to 99 (30%) the
        /// third.
        /// </summary>
        IEnumerator DelayPlayPlayerSound(float volume = 0.5f, float delay = 1f)
        {
            yield return new WaitForSeconds(delay);
            int randS = UnityEngine.Random.Range(0, 100);
            if (randS <= 30)
            {
                GameManager.SoundManager.PlaySound("player_oh_yeah", null, volume);
            }
            else if (randS > 30 && randS < 70)
            {
                GameManager.SoundManager.PlaySound("player_ha_ha", null, volume);
            }
            else
            {
                GameManager.SoundManager.PlaySound("player_yes", null, volume);
            }
        }

        /// <summary>
        /// Only weapons and tools wear, and a Durability of -1 means the item never wears. Each
        /// call removes 1 from CurrentDurability, whatever amount is. The amount is applied to the
        /// stack only when the item breaks, at which point the hands, ammo HUD and firearm are
        /// cleared. It reads the active slot item without a null check, so it needs a filled active
        /// slot.
        /// </summary>
        void ChangeDurability(int amount = -1)
        {
            //weapon durability
            ItemBase item = QuickslotsPanel.ActiveSlot.Item.Item;
            if (item.Category == ItemCategory.Weapon || item.Category == ItemCategory.Tool)
            {
                if (item.Durability != -1)
                {
                    item.CurrentDurability -= 1;
                    // For example, a tool with CurrentDurability 3 breaks on the third call, when
                    // it reaches 0.
                    if (item.CurrentDurability <= 0)
                    {
                        QuickslotsPanel.ActiveSlot.Item.ChangeAmount(amount);
                        RemoveCurrentHandWeapon();
                        MainHud.CurrentAmmoObject.SetActive(false);
                        FireWeaponController.DisableCurrentWeapon();
                        if (CurrentTorch == null)
                            SetHandsAnimation(HandsStates.EmptyIdle);
                        GameManager.SoundManager.PlaySound("break_weapon");
                    }
                    QuickslotsPanel.ActiveSlot.UpdateView();
                }
                
            }
        }
        /// <summary>
        /// look for torch and make damage
        /// </summary>
        /// <param name="amount"></param>
        public void ChangeTorchDurability(int amount = -1)
        {
            foreach (var qSlot in QuickslotsPanel.QuickSlots) //find the torch
            {
                if (qSlot != null)
                {
                    if (qSlot.Item != null && qSlot.Item.Item != null)
                    {
                        var item = qSlot.Item.Item;
                        if (item.Name == "Torch")
                        {
                            item.CurrentDurability -= 1;
                            if (item.CurrentDurability <= 0)
                            {
                                qSlot.Item.ChangeAmount(-1);
                                RemoveTorch();


                                GameManager.SoundManager.PlaySound("break_weapon");
                            }
                            qSlot.UpdateView();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetches MoveController here if Init has not set it yet, then sets the controller's
        /// Locked flag.
        /// </summary>
        public void LockRotation(bool enableLock)
        {
            if (MoveController == null) MoveController = gameObject.GetComponent<FpsControls>();
            MoveController.Locked = enableLock;
        }

        public void LockMovement(bool enableLock)
        {
            // Fetches MoveController the same way as LockRotation.
            if (MoveController == null) MoveController = gameObject.GetComponent<FpsControls>();
            MoveController.Locked = enableLock;
        }


        public void SetHandsAnimation(HandsStates state)
        {
            Hands.SetState(state);
        }

        /// <summary>
        /// Tries each kind of use in order and stops at the first that applies: consumables, then
        /// equipment (which does nothing here), then recipes. Anything left goes into the hands.
        /// The ammo HUD, current firearm and fishrod are cleared first, and ChangeWeapon then runs
        /// over several frames.
        /// </summary>
        public override void UseItem(ItemHolder itemHolder)
        {

            if (UseConsumableItem(itemHolder, GameManager))
            {
                return;
            }

            if (itemHolder.Item is EquipmentItem)
            {
                //Equipment item only equipment
                return;
            }

            if (UseRecipe(itemHolder))
            {
                return;
            }

            //weapon, torch or objplacer
            MainHud.CurrentAmmoObject.SetActive(false);
            FireWeaponController.DisableCurrentWeapon();
            FishrodController.gameObject.SetActive(false);

            
            StartCoroutine(ChangeWeapon(itemHolder));

        }

        IEnumerator ChangeWeapon(ItemHolder itemHolder)
        {
            WeaponChanging = true;

            // If the hands were holding something, 1 second is allowed for the lower animation.
            // From an empty idle state the change happens without waiting. WeaponChanging stays
            // true during that wait.
            float waitTime = Hands.CurrentState != HandsStates.EmptyIdle && Hands.CurrentState != HandsStates.EmptyIdleWidthTorch ? 1f : 0f;

            SetHandsAnimation(CurrentTorch != null ? HandsStates.EmptyIdleWidthTorch : HandsStates.EmptyIdle);
            
            yield return new WaitForSeconds(waitTime);

            WeaponChanging = false;
            //search for hold weapon and torch that in hands
            if (itemHolder != null && itemHolder.Item != null)
            {
                // Selecting the item already in hand, whether weapon or torch, puts it away
                // instead of equipping it again.
                if (CurrentHandWeaponModel != null && CurrentHandWeaponModel.Name == itemHolder.Item.Name)
                {
                    RemoveCurrentHandWeapon();
                    SetHandsAnimation(CurrentTorch != null ? HandsStates.IdleWeaponWidthTorch : HandsStates.EmptyIdle);
                    yield break;
                }
                else if (CurrentTorchHolderObject != null && CurrentTorchHolderObject.Item.Name == itemHolder.Item.Name)
                {
                    RemoveTorch();
                    SetHandsAnimation(CurrentHandWeapon != null ? HandsStates.IdleWeapon : HandsStates.EmptyIdle);
                    yield break;
                }
            }

            //removing unused weapon because or player hanging empty hands 
            if (itemHolder == null || itemHolder.Item == null)
            {
                if (CurrentHandWeapon != null)
                {
                    RemoveCurrentHandWeapon();
                    SetHandsAnimation(CurrentTorch == null ? HandsStates.EmptyIdle : HandsStates.EmptyIdleWidthTorch);
                }
                yield break;
            }

            // Clears whatever the new item cannot share the hands with before anything new is
            // created.
            ClearHandObjPlacers(itemHolder.Item);

            var constItem = itemHolder.Item as ConstructionItem; //try cast

            // setting weapon in hands
            if (!string.IsNullOrEmpty(itemHolder.Item.InHandPrefab)) //if in hands prefab weapon
            {

                // initScale keeps the prefab's own scale through the reparenting below. The bow,
                // the crossbow and plain melee weapons create CurrentHandWeapon. The torch,
                // fishrod and firearm branches do not, and firearms are handed to
                // FireWeaponController with their ammo type.
                Vector3 initScale = Vector3.one;
                if (itemHolder.Item.Name == "Bow")//bow stuff
                {
                    CurrentHandWeapon = Instantiate(Resources.Load<GameObject>(itemHolder.Item.InHandPrefab));
                    CurrentHandWeaponModel = itemHolder.Item;

                    initScale = CurrentHandWeapon.transform.localScale;
                    CurrentHandWeapon.transform.parent = BowPlacer.transform;
                    CurrentHandWeapon.transform.localPosition = Vector3.zero;

                    // BowAttack fires through this controller, so it must be set before the bow
                    // can shoot.
                    _bowController = CurrentHandWeapon.GetComponentInChildren<BowController>();
                    _bowController.Item = itemHolder.Item;

                    //set bow
                    RemoveTorch();
                }
                else if (itemHolder.Item.Name == "Torch")
                {
                    // A torch is created only when none is held. Selecting a second torch while
                    // one is lit does nothing.
                    if (CurrentTorch == null)
                    {
                        CurrentTorchHolderObject = itemHolder;
                        CurrentTorch = Instantiate(Resources.Load<GameObject>(itemHolder.Item.InHandPrefab));

                        CurrentTorch.transform.parent = LeftHandPlacer.transform;
                        CurrentTorch.transform.localPosition = Vector3.zero;
                        CurrentTorch.transform.localScale = Vector3.one;
                        CurrentTorch.transform.localRotation = Quaternion.identity;

                        //change hands state wil current weapon
                        SetHandsAnimation(HandsStates.IdleWeaponWidthTorch);
                    }
                }
                else if (itemHolder.Item.Name == "SmallCorssbow")
                {
                    CurrentHandWeapon = Instantiate(Resources.Load<GameObject>(itemHolder.Item.InHandPrefab));
                    CurrentHandWeaponModel = itemHolder.Item;

                    initScale = CurrentHandWeapon.transform.localScale;
                    CurrentHandWeapon.transform.parent = WeaponPlacer.transform;

                    _smallCrossbowController = CurrentHandWeapon.GetComponent<SmallCrossbowController>();
                    _smallCrossbowController.Item = itemHolder.Item;


                    // The crossbow loads at once if there are bolts, so the first click can fire
                    // without a reload.
                    if (Inventory.GetAmountResource(typeof(SmallBolt)) > 0)
                    {
                        _smallCrossbowController.Reload();
                    }

                }
                else if (itemHolder.Item.Name == "Fishrod")
                {
                    //get fishrod
                    FishrodController.gameObject.SetActive(true);
                }
                else if (itemHolder.Item.Name == "Carbine")
                {
                    if (QuickslotsPanel.ActiveSlot != null)
                    { 
                        FireWeaponController.SetCurrentWeapon(itemHolder.Item, typeof(CarabineAmmo));
                    } 
                }
                else if (itemHolder.Item.Name == "Colt")
                {
                    if (QuickslotsPanel.ActiveSlot != null)
                    { 
                        FireWeaponController.SetCurrentWeapon(itemHolder.Item, typeof(Ammo45Acp));
                    }
                }
                else if (itemHolder.Item.Name == "Luger")
                {
                    if (QuickslotsPanel.ActiveSlot != null)
                    {
                        FireWeaponController.SetCurrentWeapon(itemHolder.Item, typeof(LugerAmmo));
                    }
                }
                else if(itemHolder.Item.Name == "Mp44")
                {
                    if(QuickslotsPanel.ActiveSlot != null)
                    {
                        FireWeaponController.SetCurrentWeapon(itemHolder.Item, typeof(Mp44Ammo));
                    }
                }
                else if(itemHolder.Item.Name == "Sten")
                {
                    if (QuickslotsPanel.ActiveSlot != null)
                    {
                        FireWeaponController.SetCurrentWeapon(itemHolder.Item, typeof(StenAmmo));
                    }
                }
                else if(itemHolder.Item.Name == "Grenade")
                {
                    if(QuickslotsPanel.ActiveSlot != null)
                    {
                        FireWeaponController.SetCurrentWeapon(itemHolder.Item, typeof(Grenade));
                    }
                }
                else // instantiation hand weapon
                {
                    CurrentHandWeapon = Instantiate(Resources.Load<GameObject>(itemHolder.Item.InHandPrefab));
                    CurrentHandWeaponModel = itemHolder.Item;

                    initScale = CurrentHandWeapon.transform.localScale;
                    CurrentHandWeapon.transform.parent = WeaponPlacer.transform;
                }

                // Runs only when a hand weapon object exists. It resets the weapon's local pose
                // under its placer, and for anything but the bow it switches the hands to a
                // weapon-idle state.
                if(CurrentHandWeapon != null)
                {
                    CurrentHandWeapon.transform.localPosition = Vector3.zero;
                    CurrentHandWeapon.transform.localRotation = Quaternion.identity;
                    CurrentHandWeapon.transform.localScale = initScale;

                    if(CurrentHandWeaponModel.Name != "Bow")
                    {
                        SetHandsAnimation(CurrentTorch != null ? HandsStates.IdleWeaponWidthTorch : HandsStates.IdleWeapon);
                    }
                    
                }


            } //end if
            else if (!string.IsNullOrEmpty(itemHolder.Item.GroundPlacementTemplatePrefab)) //can place in the ground - template of GroundPlacement //obj placer
            {
                // The ground-placement preview is parented to DropObjectSpawnPlace, so it moves
                // with the player. The attack click later places the real prefab at the preview's
                // position, and the rotate buttons are shown for turning it.
                CurrentGroundPlacementObject = Instantiate(Resources.Load<GameObject>(itemHolder.Item.GroundPlacementTemplatePrefab));
                Vector3 templateScale = CurrentGroundPlacementObject.transform.localScale;
                CurrentGroundPlacementObject.transform.parent = DropObjectSpawnPlace.transform;
                CurrentGroundPlacementObject.transform.localPosition = Vector3.zero;
                CurrentGroundPlacementObject.transform.localRotation = Quaternion.identity;
                CurrentGroundPlacementObject.transform.localScale = templateScale;

                CurrentGroundPlacementObject.GetComponent<GroundPlacementItemController>().Init(this);

                MainHud.EnableRotateButtons(true);
            }
            else if (constItem != null) //construction/foundation template
            {
                // The construction template is not parented. CheckConstructionTemplateUpdate moves
                // it every frame, and CheckConstructionModeUpdate turns construction mode on once
                // it exists.
                ConstructionTemplate = Instantiate(Resources.Load<GameObject>(constItem.ConstructionPrefabTemplate));

                MainHud.EnableConstructionHelpButtons(true);
            }
            else // unusable item in hands - empty hands
            {
                SetHandsAnimation(HandsStates.EmptyIdle);
            }

        }


        /// <summary>
        /// Clears the torch object and its item holder together, so ChangeWeapon's same-item check
        /// never sees a holder for a torch that is gone.
        /// </summary>
        public void RemoveTorch()
        {
            if (CurrentTorch != null)
            {
                Destroy(CurrentTorch);
                CurrentTorch = null;
                CurrentTorchHolderObject = null;
            }
        }

        /// <summary>
        /// A recipe is used up only when the craft panel accepts its item. The method still returns
        /// true when the panel refuses, so UseItem stops and the recipe never goes into the hands.
        /// </summary>
        bool UseRecipe(ItemHolder itemHolder)
        {
            //recipe rugs
            if (itemHolder.Item is Models.Items.Recipes.Rugs.Recipe)
            {
                var recipe = itemHolder.Item as Models.Items.Recipes.Rugs.Recipe;
                if (MainHud.CraftPanel.AddItem(recipe.RecipeItem))
                {
                    itemHolder.ChangeAmount(-1);
                }

                return true;
            }

            return false;
        }


        void ClearHandObjPlacers(ItemBase newItem)
        {
            // A new torch removes the hand weapon only when that weapon is two-handed. Any other
            // item always removes it. A new two-handed item also removes the torch, so a
            // one-handed weapon can be held together with a torch.
            if (newItem.Name != "Torch"
                || (newItem.Name == "Torch" && CurrentHandWeaponModel != null && !CurrentHandWeaponModel.OneHandWeapon))
            {

                RemoveCurrentHandWeapon();
            }
            if (newItem.Name != "Torch" && !newItem.OneHandWeapon)
            {
                RemoveTorch();
            }

            // Any placement or construction preview is always removed, along with its HUD buttons.
            if (CurrentGroundPlacementObject != null)
            {
                Destroy(CurrentGroundPlacementObject);
                MainHud.EnableRotateButtons(false);
            }

            if (ConstructionTemplate != null)
            {
                Destroy(ConstructionTemplate);
                MainHud.EnableConstructionHelpButtons(false);
            }
        }

        /// <summary>
        /// if hands weapon
        /// </summary>
        public void RemoveCurrentHandWeapon()
        {
            if (CurrentHandWeapon != null)
            {
                Destroy(CurrentHandWeapon);
                CurrentHandWeapon = null;
                CurrentHandWeaponModel = null;
            }
        }

        /// <summary>
        /// In auto-aim mode, the first animal reported within a squared distance of 64 (8 units)
        /// becomes the target. Later reports are ignored until the target is released.
        /// </summary>
        public void UpdateNearAnimal(float sqrDistance, Animal animal)
        {
            if(AutoAimMode)
            {
                if (_nearAnimal == null)
                {
                    if (sqrDistance < 64)
                        _nearAnimal = animal;
                }
            }
        }

        public void UpdateAutoAim()
        {
            if (_nearAnimal != null)
            {

                // The target is released beyond a squared distance of 100 (10 units) or on death.
                // The gap between 8 and 10 units keeps an animal near the edge from switching on
                // and off.
                if (_nearAnimal.SqrDistanceToPlayer > 100f || _nearAnimal.IsDead)
                {
                    _nearAnimal = null;
                }
            }
        }

        //reset near world item
        public void UpdateNearWorldItem(float sqrDistance, WorldItem wItem)
        {
            // The first item reported within a squared distance of 20 (about 4.5 units) is kept.
            // UpdateGetItem releases it only beyond 30 (about 5.5 units).
            if (_nearWorldItem == null)
            {
                if (sqrDistance < 20)
                    _nearWorldItem = wItem;
            }

        }

        // this refreshes pressing GetItemButton
        public void UpdateGetItem()
        {
            if (_nearWorldItem != null && _nearWorldItem.SqrDistToPlayer > 30f)
                _nearWorldItem = null;
        }

        /// <summary>
        /// Creates one opponent view for each participant except this player and keys it by
        /// participant id. A host then sends its world and is ready at once. A slave clears its own
        /// world and stays not ready until ReceiveWorldInformation is called.
        /// </summary>
        public void SetupMultiplayerGame()
        {
            LocalMultiplayerController.UpdateListener = this;
            MyParticipantId = LocalMultiplayerController.GetMyParticipantId();

            var allParticipators = LocalMultiplayerController.GetAllPlayers();
            _opponentScripts = new Dictionary<string, OpponentViewController>(allParticipators.Count - 1); //don't save info about myself
            //instantiate
            for (int i = 0; i < allParticipators.Count; i++)
            {
                var currentParticipantId = allParticipators[i].ParticipantId;
                if (currentParticipantId == MyParticipantId)
                {
                    continue;
                }
                var currentObject = Instantiate(OpponentPrefab).GetComponent<OpponentViewController>();
                _opponentScripts[currentParticipantId] = currentObject;
            }

            if (GameManager.CurrentMultiplayerMode == MultiplayerMode.Host)
            {
                SendWorldInformation();
                MultiplayerReady = true;
            }
            else if (GameManager.CurrentMultiplayerMode == MultiplayerMode.Slave)
            {
                // The host's world takes the place of this island's own.
                ClearWorldInfo();
            }
        }

        /// <summary>
        /// Sends three messages to every peer: world items, resource spawners and construction
        /// squares. The pools are copied into lists and null entries are removed before serializing
        /// with fastJSON. The pools' free-id counters go along with the first two messages.
        /// </summary>
        void SendWorldInformation()
        {
            //send world items
            List<WorldItem> wItems = new List<WorldItem>(MultiplayerWorld.WorldObjectsPool.WorldItemsPool.Values); //need avoid null objects
            wItems.RemoveAll(w => w == null);

            var worldItemsMessage = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateWorldItem", wItems, MultiplayerWorld.WorldObjectsPool.FreeId);
            var worldItemsJson = fastJSON.JSON.Instance.ToJSON(worldItemsMessage);

            GameManager.JsonMessagesManager.SendMessageToAll(worldItemsJson);
            //send resource spawner
            List<CraftResourceSpawner> rSpawners = new List<CraftResourceSpawner>(MultiplayerWorld.WorldObjectsPool.ResourceSpawnersPool.Values);//need avoid null objects
            rSpawners.RemoveAll(s => s == null);

            var spawnersMessage = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateResourceSpawner", rSpawners, MultiplayerWorld.WorldObjectsPool.FreeResSpawnerId);
            var spawnersJson = fastJSON.JSON.Instance.ToJSON(spawnersMessage);

            GameManager.JsonMessagesManager.SendMessageToAll(spawnersJson);
            //send constructions created by master

            var constructionsMessage = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateConstructions", GameManager.ConstructionManager.ConstructionSquares, null);
            var constructionsJson = fastJSON.JSON.Instance.ToJSON(constructionsMessage);

            GameManager.JsonMessagesManager.SendMessageToAll(constructionsJson);


            MultiplayerReady = true;
        }

        /// <summary>
        /// Empties the world object pools and the constructions.
        /// </summary>
        public void ClearWorldInfo()
        {
            MultiplayerWorld.WorldObjectsPool.ClearWorld();
            ClearConstructions();
        }

        /// <summary>
        /// Calls Clear on every foundation controller in SqToContrLink, then empties the
        /// construction square list. The link dictionary itself is not emptied here.
        /// </summary>
        public void ClearConstructions()
        {
            foreach (var contr in GameManager.ConstructionManager.SqToContrLink.Values)
            {
                contr.Clear();
            }
            GameManager.ConstructionManager.ConstructionSquares.Clear();
        }

        public void ReceiveWorldInformation()
        {
            MultiplayerReady = true;
        }

        /// <summary>
        /// Above a movement amount of 0.1 the firearm plays its run or walk state, depending on
        /// RunMode. Below it the firearm goes idle.
        /// </summary>
        public void UpdateMovementAnimation()
        {
            
            if (MoveController != null && MoveController.SpeedAmount > 0.1f)
            {
                FireWeaponController.SetState(MoveController.RunMode ? FireWeaponStates.Run : FireWeaponStates.Walk);
            }
            else
            {
                FireWeaponController.SetState(FireWeaponStates.Idle);
            }
        }

        #region Multiplayer


        /// <summary>
        /// Returns null unless a match has started and this side is ready. Callers can therefore
        /// use a null result to mean there is no ready match.
        /// </summary>
        public MultiplayerController GetMultiplayerController()
        {

            if (LocalMultiplayerController.LocalMpGameWasStarted && MultiplayerReady)
            {
                return LocalMultiplayerController;
            }
            return null;
        }

        /// <summary>
        /// Runs every frame, even while dead or asleep, because OnUpdate calls it before those
        /// checks. Setup runs once, on the first frame of a started match while no opponent views
        /// exist. After that the player's position and Euler rotation are sent on every frame.
        /// </summary>
        void DoMultiplayerUpdate()
        {
            if (LocalMultiplayerController.LocalMpGameWasStarted && !MultiplayerReady && _opponentScripts == null)
            {
                SetupMultiplayerGame();
            }


            LocalMultiplayerController.SendMyUpdate(transform.position.x, transform.position.y, transform.position.z,
                                                    transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
        }

        public void UpdateReceived(string senderId, float posX, float posY, float posZ, float rotX, float rotY, float rotZ)
        {
            // Messages that arrive before this side is ready, or from an id with no opponent view,
            // are dropped.
            if (MultiplayerReady && _opponentScripts.ContainsKey(senderId))
            {
                var contr = _opponentScripts[senderId];
                if (contr != null)
                {
                    contr.SetPlayerInformation(posX, posY, posZ, rotX, rotY, rotZ);
                }
            }
        }

        public void AnimationUpdateReceived(string senderId, int animationType)
        {
            // Uses the same readiness and known-sender checks as UpdateReceived.
            if (MultiplayerReady && _opponentScripts.ContainsKey(senderId))
            {
                var contr = _opponentScripts[senderId];
                if (contr != null)
                {   
                    contr.SetPlayerAnimation(animationType);
                }
            }
        }

        public void ActionUpdateReceived(string senderId, int actionType, int targetObjectId)
        {
            // Uses the same readiness and known-sender checks as UpdateReceived.
            if (MultiplayerReady && _opponentScripts.ContainsKey(senderId))
            {
                var contr = _opponentScripts[senderId];
                if (contr != null)
                {
                    contr.SetPlayerAction(actionType, targetObjectId);
                }
            }
        }

        #endregion

        void OnControllerColliderHit(ControllerColliderHit hit)
        {
            // Touching a collider tagged Tripwire makes its TripwireController explode.
            if(hit.collider.gameObject.tag == "Tripwire")
            {
                hit.collider.gameObject.GetComponent<TripwireController>().Explose(GameManager);
            }
        }

        /// <summary>
        /// The HUD was parented under the UI root in Init, outside the player's own hierarchy, so
        /// destroying the player does not remove it. Each UI object that Init created is destroyed
        /// here if it is still present.
        /// </summary>
        void OnDestroy()
        {
            if(InventoryPanel != null)
            {
                Destroy(InventoryPanel.gameObject);
            }

            if(InventoryBoxPanel != null)
            {
                Destroy(InventoryBoxPanel.gameObject);
            }

            if(QuickslotsPanel != null)
            {
                Destroy(QuickslotsPanel.gameObject);
            }

            if(MainHud != null)
            {
                Destroy(MainHud.gameObject);
            }

            if(EquipmentPanel != null)
            {
                Destroy(EquipmentPanel.gameObject);
            }
        }
    }
}
