/*
 * Shows and edits one clothing slot of an Inventory, chosen by SlotType, without holding the item
 * itself: Item reads and writes straight through to the matching inventory property. Dragging from
 * the slot moves a temporary copy of the icon under the pointer, and dropping an inventory or
 * quick slot item onto it swaps the two items when the item fits this slot. UpdateView redraws the
 * icon and durability bar, then notifies OnUpdateViewAction. Init must be called before Item is
 * used, because Item dereferences Inventory.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Effects;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    public class EquipmentSlotController : MonoBehaviour
    {
        public UISprite ItemIcon;
        public GameObject DurabilityObject;
        public UISprite DurabilityProgress;

        public EquipmentSlotType SlotType;
        public Inventory Inventory { get; private set; }

        public string SlotName;

        /// <summary>
        /// Maps SlotType onto one of four inventory properties; any other SlotType reads as null
        /// and ignores writes.
        /// </summary>
        public ItemHolder Item
        {
            get
            {
                switch (SlotType)
                {
                    case EquipmentSlotType.Hat:
                        return Inventory.HatSlot;
                    case EquipmentSlotType.Vest:
                        return Inventory.VestSlot;
                    case EquipmentSlotType.Pants:
                        return Inventory.PantsSlot;
                    case EquipmentSlotType.Boots:
                        return Inventory.BootsSlot;
                }
                return null;
            }
            set
            {
                switch (SlotType)
                {
                    case EquipmentSlotType.Hat:
                        Inventory.HatSlot = value;
                        break;
                    case EquipmentSlotType.Vest:
                        Inventory.VestSlot = value;
                        break;
                    case EquipmentSlotType.Pants:
                        Inventory.PantsSlot = value;
                        break;
                    case EquipmentSlotType.Boots:
                        Inventory.BootsSlot = value;
                        break;
                }
            }
        }

        private GameManager _gameManager;

        private GameObject _dragObject;
        private EquipmentPanel _panel;

        /// <summary>
        /// Invoked after every drop of an inventory or quick slot item, whether or not the item was
        /// accepted.
        /// </summary>
        public Action<EquipmentSlotController> OnDropAction;
        /// <summary>
        /// Invoked at the end of each UpdateView; the equipment panel uses it to recompute the
        /// shield bar.
        /// </summary>
        public Action<EquipmentSlotController> OnUpdateViewAction;

        /// <summary>
        /// Icon height captured in Init, so later redraws size each item's sprite against the same
        /// height.
        /// </summary>
        private int _startIconHeight;

        public void Init(GameManager gameManager, Inventory inventory, EquipmentPanel panel)
        {
            _gameManager = gameManager;
            Inventory = inventory;
            _panel = panel;
            _startIconHeight = ItemIcon.height;
        }

        /// <summary>
        /// A Durability of -1 marks an item that does not wear. Otherwise one point is taken; for
        /// example CurrentDurability 1 becomes 0, the slot is emptied and a break sound plays. No
        /// redraw happens here.
        /// </summary>
        public void ChangeDurability()
        {
            if (Item != null && Item.Item != null && Item.Item.Durability != -1)
            {
                Item.Item.CurrentDurability -= 1;
                if (Item.Item.CurrentDurability <= 0)
                {
                    Item = null;
                    _gameManager.SoundManager.PlaySound("break_weapon");
                }
            }
        }

        /// <summary>
        /// An item with Amount 0 is cleared and the method calls itself once, taking the empty
        /// branch. The durability fill is current over maximum, e.g. 30 of 120 gives 0.25, and the
        /// bar is hidden for items that do not wear.
        /// </summary>
        public void UpdateView()
        {
            if (Item != null)
            {
                if (Item.Amount == 0)
                {
                    Item = null;
                    UpdateView();
                    return;
                }
                ItemIcon.enabled = true;
                ItemIcon.spriteName = Item.Item.IconSprite;

                if (Item.Item.Durability != -1)
                {
                    DurabilityObject.SetActive(true);
                    DurabilityProgress.fillAmount = (float)Item.Item.CurrentDurability / Item.Item.Durability;
                }
                else
                {
                    DurabilityObject.SetActive(false);
                }
               
                GameHelper.SetSpriteSizeByHeight(ItemIcon, _startIconHeight);
            }
            else
            {
                ItemIcon.enabled = false;
                DurabilityObject.SetActive(false);
            }

            if (OnUpdateViewAction != null) OnUpdateViewAction(this);
        }

        private void InstantiateDragObject()
        {
            // The drag copy is parented to this slot at its centre with unit scale and is given
            // this slot's item, so it shows the same icon.
            _dragObject = Instantiate(_gameManager.Player.InventoryPanel.DraggableItemPrefab);
            _dragObject.transform.parent = transform;

            _dragObject.transform.localPosition = Vector3.zero;
            _dragObject.transform.localScale = Vector3.one;

            _dragObject.GetComponent<InventoryDraggableItem>().Init(Item);
        }

        private void OnDragStart()
        {
            if (Item == null) return;

            InstantiateDragObject();
        }

        private void OnDrag(Vector2 delta)
        {
            if (Item == null) return;

            // delta arrives in screen pixels; scaling by the UI root's pixel size adjustment
            // converts it to local UI units, e.g. a 10 pixel move with adjustment 2 moves the copy
            // 20 units. _dragObject exists here because OnDragStart created it whenever Item was
            // set.
            Vector3 pos = _dragObject.transform.localPosition;
            float ratio = _gameManager.DisplayManager.UIRoot.pixelSizeAdjustment;
            pos.x += delta.x*ratio;
            pos.y += delta.y*ratio;
            _dragObject.transform.localPosition = pos;
        }

        private void OnDragEnd()
        {
            // Only the visual copy is removed; the actual move is handled by whichever drop target
            // received the drop.
            if (_dragObject == null) return;

            Destroy(_dragObject);
        }

        /// <summary>
        /// Items from a regular inventory slot are checked before quick slot items. When the item
        /// fits, it goes into this slot and this slot's previous item, possibly null, goes back to
        /// the source, so this is a swap rather than a move.
        /// </summary>
        private void OnDrop(GameObject go)
        {
            InventorySlotController slot = go.GetComponent<InventorySlotController>();
            if (slot != null && slot.Item != null)
            {
                if (CheckItemPurpose(slot.Item.Item))
                {
                    ItemHolder previousItem = Item;
                    Item = slot.Item;
                    slot.Item = previousItem;

                    slot.UpdateView();
                    UpdateView();
                }
                if (OnDropAction != null) OnDropAction(this);

                return;
            }

            QuickSlotController quickSlot = go.GetComponent<QuickSlotController>();
            if (quickSlot != null && quickSlot.Item != null)
            {
                if (CheckItemPurpose(quickSlot.Item.Item))
                {
                    ItemHolder previousItem = Item;
                    Item = quickSlot.Item;
                    quickSlot.Item = previousItem;

                    UpdateView();
                    quickSlot.UpdateView();
                }
                if (OnDropAction != null) OnDropAction(this);

                return;
            }           
        }

        /// <summary>
        /// Only clothing whose clothing category matches this slot's type is accepted; a vest
        /// dropped on the boots slot, or any non-clothing item, returns false.
        /// </summary>
        private bool CheckItemPurpose(ItemBase item)
        {
            if (item.Category == ItemCategory.Сlothing)
            {
                if (SlotType == EquipmentSlotType.Hat && item.ClothingCategory == ClothingCategory.Hat)
                {
                    return true;
                }

                if (SlotType == EquipmentSlotType.Vest && item.ClothingCategory == ClothingCategory.Vest)
                {
                    return true;
                }

                if (SlotType == EquipmentSlotType.Pants && item.ClothingCategory == ClothingCategory.Pants)
                {
                    return true;
                }

                if (SlotType == EquipmentSlotType.Boots && item.ClothingCategory == ClothingCategory.Boots)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
