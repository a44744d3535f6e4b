/*
 * Binds one UI cell to a position in an InventoryBase and handles dragging and dropping items onto
 * it. The Item property reads and writes the inventory's slot array directly, so every change here
 * changes the inventory itself, and UpdateView must be called afterwards to redraw. Dragging from
 * a slot spawns a floating copy from the panel's prefab. Dropping onto a slot merges, swaps or
 * moves items depending on whether the source is a slot of the same inventory, a slot of another
 * inventory, a quick slot or an equipment slot. Init must run first, because Item needs Inventory.
 */
namespace Assets.Scripts.UI.InventoryControllers
{
    using System.Collections.Generic;
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Models.Items;
    using Assets.Scripts.Models.Items.Сlothing;
    using UnityEngine;

    public class InventorySlotController : MonoBehaviour
    {
        public UILabel ItemNameLabel;
        public UILabel ItemAmountLabel;
        public UISprite ItemIcon;
        public GameObject DurabilityObject;
        public UISprite DurabilityProgress;
        public UILabel HelperText;

        private GameManager _gameManager;
        private InventoryPanel _panel;
        private GameObject _dragObject;
        /// <summary>
        /// Icon height captured at Init and reused as the target height each time a new icon sprite
        /// is sized.
        /// </summary>
        private int _startImageHeight;

        public ItemHolder Item
        {
            get
            {
                // Indexes Inventory.Slots with the id given at Init; a null value means the slot
                // is empty.
                return Inventory.Slots[InventorySlotId];
            }
            set
            {
                Inventory.Slots[InventorySlotId] = value;
            }
        }

        public int InventorySlotId { get; private set; }

        public InventoryBase Inventory { get; private set; }

        /// <summary>
        /// Set by Init. When true, OnDrop only shows a warning and changes nothing.
        /// </summary>
        public bool IsDestinationSlot { get; private set; }

        public void Init(GameManager gameManager, InventoryBase inventory, InventoryPanel panel,
            int inventorySlotId, bool isDestination = false)
        {
            this._gameManager = gameManager;
            this.InventorySlotId = inventorySlotId;
            this.Inventory = inventory;
            this._panel = panel;
            this.IsDestinationSlot = isDestination;
            _startImageHeight = ItemIcon.height;

            if (DurabilityObject != null)
            {
                DurabilityObject.SetActive(false);
            }
        }

        public void UpdateView()
        {
            if (Item != null)
            {
                ItemIcon.enabled = true;
                ItemIcon.spriteName = Item.Item.IconSprite;
                ItemNameLabel.text = Localization.Get(Item.Item.LocalizedName);
                ItemAmountLabel.text = Item.Amount.ToString();
                // The amount label is hidden for non-stackable items, though its text is still
                // set.
                ItemAmountLabel.enabled = Item.Item.IsStackable;
                if (HelperText != null)
                {
                    HelperText.enabled = false;
                }

                // Sizes the icon from the height captured at Init.
                GameHelper.SetSpriteSizeByHeight(ItemIcon, _startImageHeight);

                if (DurabilityObject != null)
                {
                    DurabilityObject.SetActive(false);
                    if (Item.Item.Category == ItemCategory.Equipment || Item.Item.Category == ItemCategory.Tool)
                    {
                        // A value of -1 in either durability field keeps the bar hidden. Example:
                        // a current durability of 30 out of 120 fills the bar to 0.25.
                        if (Item.Item.Durability != -1 && Item.Item.CurrentDurability != -1)
                        {
                            DurabilityObject.SetActive(true);
                            DurabilityProgress.fillAmount = (float)Item.Item.CurrentDurability / Item.Item.Durability;
                        }
                    }
                }
            }
            else
            {
                ItemIcon.enabled = false;
                ItemNameLabel.text = string.Empty;
                ItemAmountLabel.text = string.Empty;
                if (HelperText != null)
                {
                    HelperText.enabled = true;
                }

                if (DurabilityObject != null)
                {
                    DurabilityObject.SetActive(false);
                }
            }
        }

        private void InstantiateDragObject()
        {
            // The drag copy is parented to this slot at its centre with unit scale, so OnDrag can
            // move it in the slot's local space.
            _dragObject = Instantiate(_panel.DraggableItemPrefab);
            _dragObject.transform.parent = this.transform;
            _dragObject.transform.localPosition = Vector3.zero;
            _dragObject.transform.localScale = Vector3.one;

            _dragObject.GetComponent<InventoryDraggableItem>().Init(Item);
        }

        private void OnDragStart()
        {
            // An empty slot starts no drag. OnDrag checks Item for the same reason, since
            // _dragObject exists only for drags that started on an item; OnDragEnd checks the drag
            // object itself, as the slot may have been emptied during the drag.
            if (Item == null)
            {
                return;
            }

            InstantiateDragObject();
        }

        private void OnDrag(Vector2 delta)
        {
            if (Item == null)
            {
                return;
            }

            var pos = _dragObject.transform.localPosition;
            // Scales the drag delta by the root's pixelSizeAdjustment, converting screen pixels to
            // UI units.
            var scale = _gameManager.DisplayManager.UIRoot.pixelSizeAdjustment;
            pos.x += delta.x * scale;
            pos.y += delta.y * scale;
            _dragObject.transform.localPosition = pos;
        }

        private void OnDragEnd()
        {
            if (_dragObject == null)
            {
                return;
            }

            Destroy(_dragObject);
        }

        /// <summary>
        /// go is the object that was dragged, so the checks below work out what kind of slot the
        /// item came from.
        /// </summary>
        private void OnDrop(GameObject go)
        {
            if (IsDestinationSlot)
            {
                this._gameManager.Player.MainHud.InfoLog.ShowText(Localization.Get("cant_move_to_destination_slot"), -1, InfoLogTextColor.Yellow);
                return;
            }

            var controller = go.GetComponent<InventorySlotController>();
            if (controller != null && controller.Item != null)
            {
                // Within one inventory, identical stackable items merge into this slot and the
                // source holder is removed. Otherwise the two holders swap, which also moves an
                // item into an empty slot.
                if (controller.Inventory == this.Inventory)
                {
                    if (controller.Item != null && this.Item != null && controller.Item.Item.Name == this.Item.Item.Name && controller.Item.Item.IsStackable && this.Item.Item.IsStackable)
                    {
                        // The merge adds the whole source amount to this holder; no stack limit is
                        // applied here.
                        this.Item.ChangeAmount(controller.Item.Amount);
                        Inventory.Remove(controller.Item);
                        controller.Item = null;
                        this.UpdateView();
                        controller.UpdateView();
                        return;
                    }
                    else
                    {
                        var toSwap = controller.Item;
                        controller.Item = this.Item;
                        this.Item = toSwap;
                        controller.UpdateView();
                        this.UpdateView();
                        return;
                    }
                }
                else
                {
                    // Across inventories, a single item merges or swaps at once. A stack of more
                    // than one instead opens the move panel with the source and target slots.
                    if (controller.Item.Amount == 1)
                    {
                        if (controller.Item != null && this.Item != null && controller.Item.Item.Name == this.Item.Item.Name && controller.Item.Item.IsStackable && this.Item.Item.IsStackable)
                        {
                            this.Item.ChangeAmount(controller.Item.Amount);
                            controller.Inventory.Remove(controller.Item);
                            controller.Item = null;
                            this.UpdateView();
                            controller.UpdateView();
                            return;
                        }
                        else
                        {
                            var toSwap = this.Item;
                            this.Item = controller.Item;
                            controller.Item = toSwap;
                            controller.UpdateView();
                            this.UpdateView();
                        }
                    }
                    else
                    {
                        this._panel.MoveToInvPanel.Show(controller, this);
                    }
                }
            }

            // Quick slot source: same-named stackable items merge, an occupied target swaps, and
            // an empty target takes the item.
            var qsController = go.GetComponent<QuickSlotController>();
            if (qsController != null && qsController.Item != null)
            {
                if (this.Item != null && qsController.Item.Item.Name == this.Item.Item.Name && qsController.Item.Item.IsStackable)
                {
                    this.Item.ChangeAmount(qsController.Item.Amount);
                    qsController.Item = null;
                    this.UpdateView();
                    qsController.UpdateView();
                    return;
                }
                else if (this.Item != null)
                {
                    var toSwap = qsController.Item;
                    qsController.Item = this.Item;
                    this.Item = toSwap;
                    qsController.UpdateView();
                    this.UpdateView();
                    return;
                }
                else
                {
                    this.Item = qsController.Item;
                    qsController.Item = null;
                    this.UpdateView();
                    qsController.UpdateView();
                }
            }

            // Equipment source: the item moves only into an empty slot, and a drop on an occupied
            // slot does nothing.
            var equipmentController = go.GetComponent<EquipmentSlotController>();
            if (equipmentController != null && equipmentController.Item != null)
            {
                if (this.Item == null)
                {
                    this.Item = equipmentController.Item;
                    equipmentController.Item = null;
                    this.UpdateView();
                    equipmentController.UpdateView();
                }    
            }
        }
    }
}
