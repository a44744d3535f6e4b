/*
 * Holds the quick-bar slots and the one active slot. SetInventory binds each slot to the
 * inventory's quick slot at the same index and routes its clicks to OnSlotClicked. OnSlotClicked
 * decides which slot becomes active and removes the construction template when the active slot no
 * longer holds a construction item. Every click then redraws all slots so the highlight follows
 * ActiveSlot.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class QuickslotsPanel : UIView
	{
		public List<QuickSlotController> QuickSlots;

		public QuickSlotController ActiveSlot { get; set; }

		private Inventory _inventory;

		public override void Init(GameManager gameManager)
		{
			base.Init(gameManager);
			CenterSideSingle = false;
			LeftSideSingle = false;
			Hideable = false;

			ActiveSlot = null;
		}

		public void SetInventory(Inventory inventory)
		{
			_inventory = inventory;
			// The loop runs over the inventory's quick slot count, so the QuickSlots list needs at
			// least that many entries.
			for (int i = 0; i < _inventory.QuickSlots.Count; i++)
			{
				QuickSlots[i].Init(GameManager, _inventory, this, i);
				QuickSlots[i].SlotName = "Quick Slot " + i;
				QuickSlots[i].UpdateView();
				// Removing the handler before adding it keeps one handler when SetInventory is
				// called again.
				if (QuickSlots[i].OnClickAction != null)
				{
					QuickSlots[i].OnClickAction -= OnSlotClicked;
				}
				QuickSlots[i].OnClickAction += OnSlotClicked;
			}
		}

		private void OnSlotClicked(QuickSlotController quickSlotController)
		{
			// Entered for an empty slot or for an item that is neither consumable nor equipment;
			// consumables and equipment only cause a redraw.
			if (quickSlotController == null || quickSlotController.Item == null || quickSlotController.Item.Item == null ||
			    (quickSlotController != null && quickSlotController.Item != null && quickSlotController.Item.Item != null &&
			     !(quickSlotController.Item.Item is ConsumableItem) &&
			     !(quickSlotController.Item.Item is EquipmentItem)))
			{
				bool deactivationFlag = false;
				// Clicking the active slot again turns it off.
				if (ActiveSlot == quickSlotController)
				{
					ActiveSlot = null;
					deactivationFlag = true;
				}

				bool torchFlag = false;
				// A torch never becomes the active slot itself; it clears an active item that is
				// not a one-hand weapon.
				if (quickSlotController != null && quickSlotController.Item != null && quickSlotController.Item.Item != null &&
				    quickSlotController.Item.Item.Name == "Torch")
				{
					torchFlag = true;
					if (ActiveSlot != null && ActiveSlot.Item != null && !ActiveSlot.Item.Item.OneHandWeapon)
					{
						ActiveSlot = null;
					}
				}

				// Otherwise the clicked slot becomes active, including an empty one.
				if (!torchFlag && !deactivationFlag)
				{
					ActiveSlot = quickSlotController;
				}

				//positioning activation
				if (GameManager.Player.ConstructionTemplate != null)
				{
					// The construction template survives only while the active slot holds a
					// construction item.
					if (ActiveSlot == null || ActiveSlot.Item == null || !(ActiveSlot.Item.Item is ConstructionItem))
					{
						Destroy(GameManager.Player.ConstructionTemplate);
						GameManager.Player.MainHud.EnableConstructionHelpButtons(false);
					}
				}
			}
			foreach (var quickSlot in QuickSlots)
			{
				quickSlot.UpdateView();
			}
		}

		public void Refresh()
		{
			for (int i = 0; i < QuickSlots.Count; i++)
			{
				QuickSlots[i].UpdateView();
			}
		}
	}
}
