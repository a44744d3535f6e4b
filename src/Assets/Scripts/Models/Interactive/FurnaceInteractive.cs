/*
 * Burns wood from a 4-slot SourceInventory to cook items into a 4-slot DestinationInventory,
 * driven by an ItemConvertPanel whose start and stop buttons call StartFire and StopFire.
 * StartFire takes one unit of wood as CurrentFuel and turns on smoke, logs, light and sound.
 * Update counts burn time, and when the fuel's TimeOfBurning is reached it banks the fuel's
 * EnergyOfBurning, runs RefreshCooking, switches the effects off and calls StartFire to take the
 * next wood. RefreshCooking spends banked energy per unit cooked and places the results in
 * DestinationInventory. The furnace can also be hit until destroyed and grabbed and placed by the
 * player.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.UI.InventoryControllers;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class FurnaceInteractive : MonoBehaviour, IConverter, IDestructibleThing, IInventoryThing, IBaseInteractive, IMoveable
    {
        /// <summary>
        /// Both inventories are created with the object; SetInventoryList may replace them, and
        /// Start sets their size and initialises whichever ones are current.
        /// </summary>
        public InventoryBase SourceInventory = new InventoryBase();
        public InventoryBase DestinationInventory = new InventoryBase();
        public ParticleSystem SmokeParticles;
        public GameObject Woods;
        public GameObject LightGameObject;
        public ItemHolder CurrentFuel;
        public GameObject FurnacePanelPrefab;
        public float StrengthPoints;
        public AudioSource AudioSource;
        private float _maxHp;

        GameManager _gameManager;

        ItemConvertPanel _panel;

        /// <summary>
        /// The parent saved by Grab and restored by Place.
        /// </summary>
        Transform _oldParentTransform;
        /// <summary>
        /// Energy from fully burnt fuel not yet spent on cooking; it carries over between burns
        /// until nothing in the source can cook.
        /// </summary>
        float _energyAccumulated;
        /// <summary>
        /// Seconds the current fuel has burned, compared against _currentBurnOutTime, which is set
        /// from the fuel's TimeOfBurning.
        /// </summary>
        float _currentBurnTime;
        float _currentBurnOutTime;
        bool _isUsing;
        /// <summary>
        /// Set at the end of Start; Update does nothing before then, so it never touches the panel
        /// or effects unset.
        /// </summary>
        bool _isInitialized;

        public bool LockMove { get; set; }

        public bool IsBurning { get; private set; }

        /// <summary>
        /// Read only once, at the end of Start.
        /// </summary>
        public bool AutoStart { get; set; }

        public string IsNotUsingLocalization
        {
            get { return null; }
        }
        // Use this for initialization
        void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();

            _panel = _gameManager.DisplayManager.ShowView(FurnacePanelPrefab) as ItemConvertPanel;

            SourceInventory.MaxSlotsAmount = 4;
            DestinationInventory.MaxSlotsAmount = 4;

            SourceInventory.Init(null);
            DestinationInventory.Init(null);

            _panel.InputInventory = SourceInventory;
            _panel.OutputInventory = DestinationInventory;

            _panel.Init(_gameManager);
            _panel.Hide();

            // The optional GameObject parameter lets StartFire and StopFire act as click handlers
            // and also be called with no argument.
            UIEventListener.Get(_panel.StartConvertButton).onClick += StartFire;
            UIEventListener.Get(_panel.StopConvertButton).onClick += StopFire;

            LightGameObject.SetActive(false);
            _maxHp = StrengthPoints;

            _isInitialized = true;

            if (AutoStart)
            {
                StartFire();
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (!_isInitialized) return;

            if (IsBurning)
            {
                _currentBurnTime += Time.deltaTime;
                // For example, with TimeOfBurning 10 this branch runs on the first frame where the
                // summed deltaTime reaches 10 seconds.
                if (_currentBurnTime >= _currentBurnOutTime)
                {
                    // Energy is banked only when a fuel unit burns out completely; stopping early
                    // banks nothing.
                    _energyAccumulated += CurrentFuel.Item.EnergyOfBurning;
                    RefreshCooking();
                    CurrentFuel = null;
                    _currentBurnTime = 0;
                    IsBurning = false;
                    SmokeParticles.Stop();
                    Woods.SetActive(false);
                    LightGameObject.SetActive(false);
                    AudioSource.Stop();
                    // Relights with the next wood unit if the source has one; otherwise the
                    // furnace stays off.
                    StartFire();
                }
            }
        }

        public void StartFire(GameObject go = null)
        {
            // Prevents taking a second fuel unit while one is already burning.
            if (IsBurning)
            {
                return;
            }
            // When fuel is still held, for example after StopFire mid-burn, the else branch
            // relights it without resetting _currentBurnTime, so the burn resumes where it
            // stopped.
            if (CurrentFuel == null || CurrentFuel.Amount <= 0)
            {
                for (int i = 0; i < SourceInventory.Slots.Count; i++)
                {
                    ItemHolder itemHolder = SourceInventory.Slots[i];
                    if (itemHolder != null)
                    {
                        // Only WoodResource counts as fuel, taken from the first slot in order
                        // that has some.
                        if (itemHolder.Item is WoodResource && itemHolder.Amount > 0)
                        {
                            if (CurrentFuel == null || CurrentFuel.Amount == 0)
                            {
                                // Exactly one unit moves out of the slot into CurrentFuel.
                                CurrentFuel = new ItemHolder(itemHolder.Item as WoodResource, 1);
                                itemHolder.ChangeAmount(-1);
                                _currentBurnOutTime = CurrentFuel.Item.TimeOfBurning;
                                if (itemHolder.Amount == 0)
                                {
                                    // An emptied slot is set to null so it shows as free.
                                    SourceInventory.Slots[i] = null;
                                }
                                _panel.Refresh();
                                IsBurning = true;
                                SmokeParticles.Play();
                                Woods.SetActive(true);
                                LightGameObject.SetActive(true);
                                AudioSource.Play();
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                _currentBurnOutTime = CurrentFuel.Item.TimeOfBurning;
                IsBurning = true;
                SmokeParticles.Play();
                Woods.SetActive(true);
                LightGameObject.SetActive(true);
                AudioSource.Play();
            }
        }

        /// <summary>
        /// Stops effects and burning but keeps CurrentFuel and its elapsed time for the next
        /// StartFire.
        /// </summary>
        public void StopFire(GameObject go = null)
        {
            IsBurning = false;
            SmokeParticles.Stop();
            Woods.SetActive(false);
            LightGameObject.SetActive(false);
            AudioSource.Stop();
        }

        /// <summary>
        /// Each source slot whose item has a CookingResult and lists the Furnace converter type
        /// cooks at most one unit per call, and only if banked energy strictly exceeds its
        /// EnergyToCook. For example, with 30 energy and two slots needing 20 each, the first cooks
        /// and leaves 10, the second waits, and the 10 carries over.
        /// </summary>
        void RefreshCooking()
        {
            bool isCooking = false;
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                ItemHolder itemHolder = SourceInventory.Slots[i];
                if (itemHolder != null && itemHolder.Amount > 0 &&
                    itemHolder.Item.CookingResult != null &&
                    itemHolder.Item.ItemConverterTypes.Contains(ItemConverterType.Furnace))
                {
                    isCooking = true;
                    if (itemHolder.Item.EnergyToCook < _energyAccumulated)
                    {
                        _energyAccumulated -= itemHolder.Item.EnergyToCook;
                        itemHolder.ChangeAmount(-1);

                        foreach (var result in itemHolder.Item.CookingResult)
                        {
                            PlaceResult(new ItemHolder(result.Key, result.Value));
                        }

                        if (itemHolder.Amount == 0)
                        {
                            SourceInventory.Slots[i] = null;
                        }
                        _panel.Refresh();
                    }
                }
            }
            // With nothing cookable in the source, banked energy is discarded.
            if (!isCooking)
            {
                _energyAccumulated = 0;
            }
        }

        void PlaceResult(ItemHolder itemHolder)
        {
            DestinationInventory.Add(itemHolder);
            _panel.Refresh();
        }

        /// <summary>
        /// Opening also shows the player's inventory HUD, and closing hides it.
        /// </summary>
        public bool Use()
        {
            if (!_panel.IsShowing)
            {
                _panel.Show();
                _panel.Refresh();
                _gameManager.Player.MainHud.ShowInventory(false);
            }
            else
            {
                _panel.Hide();
                _gameManager.Player.MainHud.HideInventory();
            }

            return true;
        }

        public bool IsUsing()
        {
            _isUsing = false;
            if (_panel.IsShowing)
            {
                _isUsing = true;
            }

            return _isUsing;
        }

        public void Hide()
        {
            _panel.Hide();
        }

        /// <summary>
        /// Unlike the pen, damage applies whatever the inventories hold.
        /// </summary>
        public void Hit(ItemHolder item)
        {
            StrengthPoints -= item.Item.DamagePoints;

            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public List<InventoryBase> GetInventoryList()
        {
            List<InventoryBase> list = new List<InventoryBase>();
            list.Add(SourceInventory);
            list.Add(DestinationInventory);
            return list;
        }

        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            // Needs at least two entries: the first becomes the source and the second the
            // destination, in the same order GetInventoryList returns them.
            if (inventoryList != null && inventoryList.Count > 1)
            {
                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];
            }
        }

        private void SelfDestroy()
        {
            // The panel lives under the UI root, so it goes with the furnace.
            if (_panel != null)
                Destroy(_panel.gameObject);
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Carries the furnace at the player's DropObjectSpawnPlace with zeroed local position and
        /// rotation. The Rigidbody is made kinematic so physics does not move it while held.
        /// </summary>
        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            transform.parent = player.DropObjectSpawnPlace.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;

            GetComponent<Rigidbody>().isKinematic = true;

            return true;
        }

        public bool Place()
        {
            // Restores the parent saved in Grab; assigning Transform.parent keeps the world
            // position, so the furnace stays where it was carried.
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }
    }
}
