/*
 * Holds a character's survival stats (health, hunger, thirst, energy, comfort, mood, oxygen and
 * run level) and applies consumable and equipment items to them. Init and RefillCharacteristic set
 * the stats to 100. UseConsumableItem moves six stats through ChangeStat, which keeps them within
 * 0 to 100, and then spends one unit of the item. Unity's per-frame Update passes the frame time
 * to the virtual OnUpdate. Derived classes supply per-frame logic and the poisoning animation
 * through the two virtual members.
 */
using System;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Сlothing.Backpacks;
using Assets.Scripts.Controllers;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.UI;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Store character properties
    /// </summary>
    public class Character : MonoBehaviour
    {
        /// <summary>
        /// Health and the stats below only wrap private fields and do no range check; only values
        /// that pass through ChangeStat stay within 0 to 100.
        /// </summary>
        public float Health
        {
            get
            {
                return _health;
            }
            set
            {
                _health = value;
            }
        }

        public float Hunger
        {
            get
            {
                return _hunger;
            }
            set
            {
                _hunger = value;
            }
        }

        public float Thirst
        {
            get
            {
                return _thirst;
            }
            set
            {
                _thirst = value;
            }
        }

        public float Energy
        {
            get
            {
                return _energy;
            }
            set
            {
                _energy = value;
            }
        }

        public float Comfort
        {
            get
            {
                return _comfort;
            }
            set
            {
                _comfort = value;
            }
        }

        public float Mood
        {
            get
            {
                return _mood;
            }
            set
            {
                _mood = value;
            }
        }

        public float O2Level
        {
            get
            {
                return _oxygen;
            }
            set
            {
                _oxygen = value;
            }
        }

        /// <summary>
        /// An auto-property that Init sets to 100; no other method in this class touches it.
        /// </summary>
        public float RunLevel { get; set; }

        #region Life Dec Settings
        /// <summary>
        /// Decay speeds are assigned only in Init (0.5 each), and nothing in this class reads them.
        /// </summary>
        public float HungerLifeDecSpeed { get; protected set; }
        public float ThirstLifeDecSpeed { get; protected set; }
        #endregion

        [HideInInspector] 
        public BackpackType BackpackType;
        
        /// <summary>
        /// UseConsumableItem adds the packing item here, so it must be assigned before a
        /// full-packed item is consumed.
        /// </summary>
        public Inventory Inventory;

        public GameObject ConstructionTemplate;
        public GameObject CurrentHandWeapon;
        public GameObject CurrentGroundPlacementObject;

        public string CurrentCraftItem;
        public DateTime StartCraftTime;
        public int currentCraftItemAmount;

        #region O2 Settings
        /// <summary>
        /// After Init this is 3, six times the hunger and thirst rate.
        /// </summary>
        public float O2LifeDecSpeed { get; protected set; }
        #endregion

        public ItemBase CurrentHandWeaponModel { get; protected set; }

        /// <summary>
        /// Virtual so subclasses can extend setup; the six core stats come from
        /// RefillCharacteristic, and oxygen and run level are filled here.
        /// </summary>
        public virtual void Init(GameManager gameManager = null)
        {
            RefillCharacteristic();
            O2Level = 100f;
            RunLevel = 100f;

            HungerLifeDecSpeed = 0.5f;
            ThirstLifeDecSpeed = 0.5f;
            O2LifeDecSpeed = 3f;
        }

        /// <summary>
        /// Refill player parameters
        /// </summary>
        public void RefillCharacteristic()
        {
            // Oxygen and run level are left as they are; only Init fills those.
            Health = 100;
            Hunger = 100;
            Thirst = 100;
            Energy = 100;
            Comfort = 100;
            Mood = 100;
        }

		/// <summary>
		/// No GameManager is passed, so this path changes stats and the count but plays no sound
		/// and starts no poisoning animation; the bool result is dropped.
		/// </summary>
		public virtual void UseItem(ItemHolder itemHolder)
		{
			UseConsumableItem(itemHolder);
		}
		
		public bool UseConsumableItem(ItemHolder itemHolder, GameManager gameManager = null)
        {
            // Returns true only for a usable ConsumableItem with at least one unit held; in every
            // other case nothing changes.
            if (itemHolder.Item.Usable && itemHolder.Amount > 0)
            {
                if (itemHolder.Item is ConsumableItem)
                {
                    var consItem = itemHolder.Item as ConsumableItem;
                    // Each effect is a signed delta, so Hunger 80 with HungerEffect 30 ends at
                    // 100, not 110.
                    Health = ChangeStat(Health, consItem.HealthEffect);
                    Hunger = ChangeStat(Hunger, consItem.HungerEffect);
                    Thirst = ChangeStat(Thirst, consItem.ThirstEffect);
                    Energy = ChangeStat(Energy, consItem.EnergyEffect);
                    Comfort = ChangeStat(Comfort, consItem.ComfortEffect);
                    Mood = ChangeStat(Mood, consItem.MoodEffect);
                    // One unit is spent per use, after the effects are applied.
                    itemHolder.ChangeAmount(-1);

                    if (itemHolder.Item.IsFullPacking)
                    {
                        // A full-packed item leaves one unit of its PackingItem in the inventory,
                        // made by the item holder factory.
                        Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(itemHolder.Item.PackingItem, 1));
                    }

                    if (gameManager != null)
                    {
                        // Eating wins: an item that raises both hunger and thirst plays only
                        // player_eat.
                        if (consItem.HungerEffect > 0)
                        {
                            gameManager.SoundManager.PlaySound("player_eat");
                        }
                        else if (consItem.ThirstEffect > 0)
                        {
                            gameManager.SoundManager.PlaySound("player_drink");
                        }

                        // A negative health effect counts as poisoning and starts the virtual
                        // coroutine, which does nothing unless overridden.
                        if (consItem.HealthEffect < 0)
                        {
                            StartCoroutine(ShowPoisoningEffectAnimation());
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        public bool UseEquipmentItem(ItemHolder itemHolder)
        {
            // Equipment items and two items matched by name are reduced by one; Amount is not read
            // here before the decrement.
            if (itemHolder.Item is EquipmentItem || itemHolder.Item.Name == "Grenade" || itemHolder.Item.Name == "C4")
            {
                itemHolder.ChangeAmount(-1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A negative input is raised to 0 before the delta is added, so -10 with +15 gives 15, not
        /// 5; 95 with +20 gives 100.
        /// </summary>
        protected float ChangeStat(float stat, float changeAmount)
        {
            if (stat < 0)
                stat = 0;
            stat += changeAmount;
            if (stat < 0)
                stat = 0;
            if (stat > 100f)
                stat = 100f;
            return stat;
        }

        private void Update()
        {
            // Forwards the frame time so subclasses implement OnUpdate instead of Update.
            OnUpdate(Time.deltaTime);
        }

        protected virtual void OnUpdate(float deltaTime)
        {
        }

        protected virtual IEnumerator ShowPoisoningEffectAnimation()
        {
            yield break;
        }

        /// <summary>
        /// Backing fields for the stat properties; _oxygen backs O2Level.
        /// </summary>
        private float _health;
        private float _hunger;
        private float _thirst;
        private float _energy;
        private float _comfort;
        private float _mood;
        private float _oxygen;
    }
}
