/*
 * A quick-bar slot that reads and writes its item directly in the inventory's QuickSlots list at
 * its own index. It draws the item's icon, name and amount, plus a fill bar for tools and weapons
 * with durability, and it tints green when it is the panel's active slot. Dragging spawns a copy
 * that follows the pointer. Drops from inventory slots, other quick slots or equipment slots swap
 * or move items in. A click runs the panel's callback and then uses the item through the player.
 * Assigning an item deselects the slot through CheckSelectedState, which also takes the weapon out
 * of the hand.
 */
using System.Collections;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class QuickSlotController : MonoBehaviour
	{
		public UILabel ItemNameLabel;
		public UILabel ItemAmountLabel;
		public UISprite ItemIcon;

		public GameObject DurabilityObject;
		public UISprite DurabilityProgress;

		public string SlotName;
		public System.Action<QuickSlotController> OnClickAction;
		public System.Action<QuickSlotController> OnDropAction;

		public System.Action<QuickSlotController> OnUpdateViewAction;

		private GameManager _gameManager;

		private GameObject _dragObject;
		/// <summary>
		/// Set only in Init; the Item property needs both this and the slot index.
		/// </summary>
		public Inventory Inventory { get; private set; }
		public int InventoryQuickSlotId { get; private set; }

		private QuickslotsPanel _panel;
		private bool _selected;

		public ItemHolder Item
		{
			// The slot stores no item itself: it indexes Inventory.QuickSlots, so Init must run
			// first and the index must lie within that list.
			get { return Inventory.QuickSlots[InventoryQuickSlotId]; }
			// Any assignment deselects the slot. If it was the active one, CheckSelectedState
			// clears the panel's active slot and removes the held weapon, then redraws.
			set
			{
				Inventory.QuickSlots[InventoryQuickSlotId] = value;
				_selected = false;
				CheckSelectedState();
			}
		}

		private int _startSpriteHeight;

		public void Init(GameManager gameManager, Inventory inventory, QuickslotsPanel panel, int quickslotsSlotId)
		{
			_gameManager = gameManager;
			InventoryQuickSlotId = quickslotsSlotId;
			Inventory = inventory;

			_panel = panel;

			// The icon's starting height is captured so that every item sprite is scaled to that
			// same height.
			_startSpriteHeight = ItemIcon.height;

			DurabilityObject.SetActive(false);
		}

		public void UpdateView()
		{
			//panel selection check
			if (_panel != null)
			{
				// The highlight and _selected are worked out again from the panel on every redraw.
				if (_panel.ActiveSlot == this)
				{
					ItemIcon.color = Color.green;
					_selected = true;
				}
				else
				{
					ItemIcon.color = Color.white;
					_selected = false;
				}
			}

			if (Item != null)
			{
				// An empty stack is cleared through the Item setter, which deselects and redraws;
				// the recursive call then draws the empty slot.
				if(Item.Amount == 0)
				{
					Item = null;
					UpdateView();
					return;
				}
				ItemIcon.enabled = true;

				ItemIcon.spriteName = Item.Item.IconSprite;
				ItemNameLabel.text = Localization.Get(Item.Item.LocalizedName);
				ItemAmountLabel.text = Item.Amount.ToString();
				GameHelper.SetSpriteSizeByHeight(ItemIcon, _startSpriteHeight);

				if (Item.Item.Category == ItemCategory.Tool || Item.Item.Category == ItemCategory.Weapon)
				{
					// A value of -1 in either durability field hides the bar. Example: 30 of 120
					// durability gives a fill of 0.25.
					if (Item.Item.Durability != -1 && Item.Item.CurrentDurability != -1)
					{
						DurabilityObject.SetActive(true);

						DurabilityProgress.fillAmount = (float)Item.Item.CurrentDurability / Item.Item.Durability;
					}
					else
					{
						DurabilityObject.SetActive(false);
					}
				}
				else
				{
					DurabilityObject.SetActive(false);
				}
			}
			else
			{
				ItemIcon.enabled = false;
				ItemNameLabel.text = string.Empty;
				ItemAmountLabel.text = string.Empty;
				DurabilityObject.SetActive(false);
			}
		}

		private void InstantiateDragObject()
		{
			// The drag visual is a fresh instance of the inventory panel's prefab, parented here
			// and reset to the slot's origin and scale.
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

			var pos = _dragObject.transform.localPosition;
			// pixelSizeAdjustment converts the screen-pixel delta into UI units; with adj 2, a
			// delta of (5, -3) moves the object by (10, -6).
			float adj = _gameManager.DisplayManager.UIRoot.pixelSizeAdjustment;
			pos.x += delta.x * adj;
			pos.y += delta.y * adj;

			_dragObject.transform.localPosition = pos;
		}

		private void OnDragEnd()
		{
			// A drag object exists only if the drag started while the slot held an item.
			if (_dragObject == null) return;
			Destroy(_dragObject);
		}

		private void OnDrop(GameObject go)
		{
			// Drops are ignored while a weapon change is in progress.
			if(_gameManager.Player.WeaponChanging)
			{
				return;
			}

			// An inventory slot holding an item trades holders with this slot; this slot's old
			// holder, possibly null, goes back to the inventory slot.
			var inventorySlotController = go.GetComponent<InventorySlotController>(); //inventory slot dropped
			if (inventorySlotController != null && inventorySlotController.Item != null)
			{
				var selectedItemHolder = Item;
				Item = inventorySlotController.Item;
				inventorySlotController.Item = selectedItemHolder;

				_selected = false;
				CheckSelectedState();

				inventorySlotController.UpdateView();
				UpdateView();

				if (OnDropAction != null)
				{
					OnDropAction(this);
				}
				return;
			}

			// Another quick slot's holder is swapped the same way, and both slots redraw.
			var quickSlotController = go.GetComponent<QuickSlotController>(); //quickslot dropped
			if (quickSlotController != null && quickSlotController.Item != null)
			{
				var selectedItemHolder = Item;
				Item = quickSlotController.Item;
				quickSlotController.Item = selectedItemHolder;

				_selected = false;
				CheckSelectedState();

				UpdateView();
				quickSlotController.UpdateView();

				if (OnDropAction != null)
				{
					OnDropAction(this);
				}
				return;
			}

			var equipmentSlotController = go.GetComponent<EquipmentSlotController>(); //equipment dropped
			if (equipmentSlotController != null && equipmentSlotController.Item != null)
			{
				// Equipment can only go into an empty quick slot; an occupied slot leaves both
				// sides unchanged.
				if(Item != null)
				{
					return; // swapping to equipment not allowed(for now)
				}
				Item = equipmentSlotController.Item;
				// Equipment is moved rather than swapped, so the equipment slot is left empty.
				equipmentSlotController.Item = null;

				_selected = false;
				CheckSelectedState();

				UpdateView();
				equipmentSlotController.UpdateView();

				if (OnDropAction != null)
				{
					OnDropAction(this);
				}
				return;
			}
		}

		private void CheckSelectedState()
		{
			if (!_selected)
			{
				// If this slot was active, the panel loses its active slot. Any hand weapon is
				// removed, and the hands go to empty idle unless a torch is held.
				if (_panel.ActiveSlot == this)
				{
					_panel.ActiveSlot = null;

					if (_gameManager.Player.CurrentHandWeapon != null)
					{
						_gameManager.Player.RemoveCurrentHandWeapon();
						if (_gameManager.Player.CurrentTorch == null)
						{
							_gameManager.Player.SetHandsAnimation(HandsStates.EmptyIdle);
						}
					}
				}
				UpdateView();
			}
		}

		private void OnClick()
		{
			if (_gameManager.Player.WeaponChanging)
			{
				return;
			}

			// The callback runs before the item is used, so the panel's ActiveSlot is already
			// updated.
			if (OnClickAction != null)
			{
				OnClickAction(this);
			}

			if (Item != null && Item.Item != null)
			{
				_gameManager.Player.UseItem(Item);
				UpdateView();

				// Using the item may have used it up, so PrevSelectedItem records the remaining
				// item or null.
				if(Item != null && Item.Item != null)
				{
					_gameManager.Player.PrevSelectedItem = Item.Item;
				}
				else
				{
					_gameManager.Player.PrevSelectedItem = null;
				}
				
			}
			else
			{
				// Clicking an empty slot cancels a pending ground placement and its rotate
				// buttons.
				if (_gameManager.Player.CurrentGroundPlacementObject != null)
				{
					Destroy(_gameManager.Player.CurrentGroundPlacementObject);
					_gameManager.Player.MainHud.EnableRotateButtons(false);
					_gameManager.Player.SetHandsAnimation(HandsStates.EmptyIdle);
				}
			}
		}

		private IEnumerator DelayRemoveWeapon()
		{
			_gameManager.Player.SetHandsAnimation(HandsStates.EmptyIdle);
			yield return new WaitForSeconds(1.0f);
			_gameManager.Player.RemoveCurrentHandWeapon();
			_gameManager.Player.RemoveTorch();
		}
	}
}
