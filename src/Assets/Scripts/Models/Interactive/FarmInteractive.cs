/*
 * Runs a pen of animals: a 10-slot Inventory whose ItemHolder entries map in _animals to spawned
 * Pig objects. Start finds the GameManager, creates the inventory only if SetInventoryList has not
 * already supplied one, builds a hidden FarmPanel and starts the once-a-second ageing coroutine.
 * AddAnimal spawns an animal at a random point in HabibatZone and can add its holder to the
 * inventory. SetInventoryList instead respawns animals for a restored inventory without adding
 * them again. Hits do no damage while any slot holds something.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.UI.InventoryControllers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class FarmInteractive : MonoBehaviour, IDestructibleThing, IInventoryThing, IBaseInteractive
    {
        /// <summary>
        /// Replaced wholesale by SetInventoryList, so Start creates a new one only when it is still
        /// null.
        /// </summary>
        public InventoryBase Inventory { get; private set; }

        public GameObject PanelPrefab;

        /// <summary>
        /// Its position and its localScale x and z define the rectangle that GetPointInside spawns
        /// into.
        /// </summary>
        public Transform HabibatZone;

        FarmPanel _panel;

        bool _isUsing;

        GameManager _gameManager;

        public float StrengthPoints;
        /// <summary>
        /// StrengthPoints as it was when Start ran, reported as the maximum by GetMaxHp.
        /// </summary>
        private float _maxHp;

        public string IsNotUsingLocalization
        {
            get { return "need_map"; }
        }
        /// <summary>
        /// Keyed by the same ItemHolder instances that sit in Inventory.Slots, so PrefreshProgress
        /// can find an animal's slot with IndexOf.
        /// </summary>
        private Dictionary<ItemHolder, Animal> _animals = new Dictionary<ItemHolder, Animal>();
        // Use this for initialization
        void Start()
        {
            // AddAnimal also fills this lazily, so it may already be set when Start runs.
            if (_gameManager == null)
            {
                _gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
            }

            // Keeps an inventory restored by SetInventoryList before Start rather than overwriting
            // it.
            if (Inventory == null)
            {
                Inventory = new Inventory();
                Inventory.MaxSlotsAmount = 10;
                Inventory.Init(_gameManager.Player);
            }

            // The panel is created once, bound to this pen, and starts hidden until Use toggles
            // it.
            _panel = _gameManager.DisplayManager.ShowView(PanelPrefab) as FarmPanel;
            _panel.Init(_gameManager, this);
            _panel.Hide();
            _maxHp = StrengthPoints;

            // Runs until the object is destroyed; OnDestroy stops it.
            StartCoroutine(PrefreshProgress());
        }

        /// <summary>
        /// Toggles the panel and always reports success.
        /// </summary>
        public bool Use()
        {
            if (!_panel.IsShowing)
            {
                _panel.Show();
            }
            else
            {
                _panel.Hide();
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

        /// <summary>
        /// Once a second, each animal loses 1 durability and grows as durability falls. Its age
        /// shows in the panel cell of its pen slot.
        /// </summary>
        IEnumerator PrefreshProgress()
        {
            while (true)
            {
                yield return new WaitForSeconds(1f);

                foreach (var animal in _animals)
                {
                    // Each tick lowers durability by one unit. For example, with Durability 100
                    // and CurrentDurability 80, dur is 0.8 and the scale is 1 - 0.8 + 0.5 = 0.7.
                    animal.Key.Item.CurrentDurability -= 1;
                    var dur = (float)animal.Key.Item.CurrentDurability / animal.Key.Item.Durability;

                    var scaleFactor = 1f - dur + 0.5f;
                    // The clamp keeps the scale between 0.5 and 1: full durability gives 0.5, and
                    // any dur of 0.5 or less gives the full size of 1.
                    scaleFactor = Mathf.Clamp(scaleFactor, 0.5f, 1f);
                    animal.Value.transform.localScale = Vector3.one * scaleFactor;
                    // The panel cell is found by the holder's position in Inventory.Slots, and the
                    // value passed is the fraction of durability used.
                    if (_panel != null)
                        _panel.CurrentItems[Inventory.Slots.IndexOf(animal.Key)].UpdateAge(1f - dur);
                }
            }
        }

        /// <summary>
        /// With curitem null, a new holder for "Pig" with amount 1 is made. addToInventory is false
        /// when a restored inventory is being rebuilt and the holder is already in a slot.
        /// </summary>
        public void AddAnimal(bool addToInventory = true, ItemHolder curitem = null)
        {
            if (_gameManager == null)
            {
                _gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
            }

            ItemHolder itemModel = null;
            if (curitem == null)
            {
                itemModel = FactoryManager.ItemHolderFactory.GetItem("Pig", 1);
            }
            else
            {
                itemModel = curitem;
            }

            // The prefab path comes from the item's GroundPlacementPrefab and is loaded through
            // Resources. The spawned object must carry a Pig component.
            GameObject pigPrefab = Resources.Load<GameObject>(itemModel.Item.GroundPlacementPrefab);
            GameObject pigObject = Instantiate(pigPrefab);
            pigObject.transform.position = GetPointInside();
            Pig pig = pigObject.GetComponent<Pig>();
            pig.Interactive = this;
            pig.ItemModel = itemModel;
            pig.Player = _gameManager.Player;
            // Only this branch touches _panel, so restoring with addToInventory false works before
            // Start has built the panel.
            if (addToInventory)
            {
                Inventory.Add(itemModel);
                _panel.SetCurrentItems();
            }

            // The indexer assigns, so a holder that is already present is remapped to the newest
            // spawned object rather than throwing.
            _animals[itemModel] = pig;
        }

        /// <summary>
        /// Keeps Inventory and _animals in step by dropping the holder from both.
        /// </summary>
        public void RemoveAnimal(ItemHolder pigModel)
        {
            Inventory.Remove(pigModel);
            _animals.Remove(pigModel);
        }

        Vector3 GetPointInside()
        {
            // The offset is up to half the zone's scale either side of its centre on x and z, with
            // y filled in next.
            Vector3 rndPosition = HabibatZone.position + new Vector3(UnityEngine.Random.Range(HabibatZone.localScale.x / 2f, -HabibatZone.localScale.x / 2f), 0, UnityEngine.Random.Range(HabibatZone.localScale.z / 2f, -HabibatZone.localScale.z / 2f));
            // Snaps to the active terrain's height at that point, then sinks 0.1 so the animal
            // rests slightly into the ground.
            rndPosition.y = Terrain.activeTerrain.SampleHeight(rndPosition);
            rndPosition.y = rndPosition.y - 0.1f;

            return rndPosition;
        }

        public void Hide()
        {
            _panel.Hide();
        }

        public List<InventoryBase> GetInventoryList()
        {
            List<InventoryBase> list = new List<InventoryBase>();
            list.Add(Inventory);
            return list;
        }

        /// <summary>
        /// Uses only the first list entry. For each filled slot it spawns Amount animals that share
        /// that holder.
        /// </summary>
        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            if (inventoryList != null && inventoryList.Count > 0)
            {
                Inventory = inventoryList[0];

                foreach (var slot in Inventory.Slots)
                {
                    if (slot != null && slot.Item != null)
                    {
                        for (int i = 0; i < slot.Amount; i++)
                        {
                            AddAnimal(false, slot);
                        }
                    }
                }
            }
        }

        public void Hit(ItemHolder item)
        {
            // A single non-null slot is enough to block damage; the message is shown and
            // StrengthPoints stays unchanged.
            foreach (var slot in Inventory.Slots)
            {
                if (slot != null)
                {
                    _gameManager.Player.MainHud.InfoLog.ShowText(Localization.Get("cant_destory_farm"), -1f, InfoLogTextColor.Green);
                    return;
                }
            }

            // For example, 50 points hit by an item with DamagePoints 20 leaves 30; at 0 or below
            // the pen and its panel are destroyed.
            StrengthPoints -= item.Item.DamagePoints;

            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        private void SelfDestroy()
        {
            // The panel lives under the UI root, so it goes with the pen.
            if (_panel != null)
                Destroy(_panel.gameObject);
            Destroy(this.gameObject);
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        void OnDestroy()
        {
            StopAllCoroutines();
        }
    }
}
