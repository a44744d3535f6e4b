/*
 * A storage box with one inventory that can be hit, carried and saved. When SelfInit is set, Start
 * finds the tagged GameManager and runs Init. Init builds a MaxSlots-sized inventory filled from
 * InitialItems, unless SetInventoryList already supplied one. When strength runs out, every stored
 * stack is dropped at the box's position before the box is destroyed. Undestroyable blocks both
 * damage and destruction.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class InventoryBox : MonoBehaviour, IDestructibleThing, IInventoryThing, IMoveable
    {

        public PlayerViewController Player;

        /// <summary>
        /// Protected so that InventoryFishTrap can add fish to it.
        /// </summary>
        protected InventoryBase Inventory;
        protected Transform _oldParentTransform;
        protected GameManager _gameManager;

        public string Name;
        public int MaxSlots;

        /// <summary>
        /// Maps item name to amount. These items are added only when Init creates a fresh
        /// inventory.
        /// </summary>
        public Dictionary<string, int> InitialItems;
        public bool SelfInit;

        public float StrengthPoints;
        protected float _maxHp;

        public bool Undestroyable;

        /// <summary>
        /// Makes Init run once. Later calls, whether from Start or from outside, return early.
        /// </summary>
        protected bool _initialized;
        public bool LockMove
        {
            get;
            set;
        }

        void Start()
        {
            if (SelfInit)
            {
                FindGameManager();
                Init(_gameManager);
            }

            _maxHp = StrengthPoints;
        }

        protected void FindGameManager()
        {
            _gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
        }

        public virtual void Init(GameManager gameManager)
        {
            if (_initialized)
            {
                return;
            }
            _gameManager = gameManager;
            if (string.IsNullOrEmpty(Name))
                Name = "Box";

            // An inventory restored by SetInventoryList before Init is kept, and InitialItems are
            // not added to it.
            if (Inventory == null)
            {
                Inventory = new Inventory();

                Inventory.MaxSlotsAmount = MaxSlots;
                Inventory.Init(null);
                if (InitialItems != null)
                {
                    foreach (var item in InitialItems)
                    {
                        Inventory.Add(ItemHolderFactory.GetItem(item.Key, item.Value, -1));
                    }
                }
            }
            _initialized = true;
        }

        public InventoryBase GetInventory()
        {
            return Inventory;
        }

        public void Hit(ItemHolder item)
        {
            if (Undestroyable)
                return;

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

        /// <summary>
        /// Also guarded by Undestroyable, so this method never removes a protected box.
        /// </summary>
        private void SelfDestroy()
        {
            if (Undestroyable)
                return;
            // A box that was never initialized, for example one with SelfInit off, still needs the
            // manager to drop its items.
            if(_gameManager == null) {
                FindGameManager();
            }

            var boxPosition = gameObject.transform.position;
            foreach (var resourceSlot in Inventory.Slots)
            {
                if (resourceSlot != null && resourceSlot.Item != null)
                {
                    _gameManager.WorldObjectsCreator.CreateWorldItem(resourceSlot, boxPosition, Vector3.zero, -1);
                }
            }

            Destroy(gameObject);
        }

        public List<InventoryBase> GetInventoryList()
        {
            var list = new List<InventoryBase>();
            // MaxSlots is written back on every save, so the saved slot count follows the
            // inspector value.
            Inventory.MaxSlotsAmount = MaxSlots;
            list.Add(Inventory);
            return list;
        }

        /// <summary>
        /// Only index 0 is used. A null or empty list leaves the current inventory in place.
        /// </summary>
        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            if (inventoryList != null && inventoryList.Count > 0)
            {
                Inventory = inventoryList[0];
            }
        }

        public bool Grab(PlayerViewController player)
        {
            // Without a player there is nowhere to attach the box, so the grab is refused.
            if (player == null)
            {
                return false;
            }
            _oldParentTransform = transform.parent;
            transform.parent = player.DropObjectSpawnPlace.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;
            return true;
        }

        /// <summary>
        /// Virtual so the fish trap can recheck for water after being set down.
        /// </summary>
        public virtual bool Place()
        {
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }
    }
}
