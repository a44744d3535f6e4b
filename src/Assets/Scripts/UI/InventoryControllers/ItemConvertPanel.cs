/*
 * Shows a conversion panel with two sets of slots: input slots bound to InputInventory and output
 * slots bound to OutputInventory, both built from the same slot prefab. Init builds both sets,
 * draws them once, then subscribes Refresh to each inventory's OnChange so that any change in
 * either inventory redraws every slot. Refresh empties slots whose item has run down to zero
 * before redrawing. Showing the panel hides the main HUD's right-side buttons, and hiding it shows
 * them again.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class ItemConvertPanel : InventoryPanel
	{
		/// <summary>
		/// Both inventories must be assigned before Init, because slot creation and the OnChange
		/// subscriptions use them.
		/// </summary>
		public InventoryBase InputInventory;
		public InventoryBase OutputInventory;

		public List<InventorySlotController> OutputSlots;
		public UIGrid OutputSlotsGrid;
		public int OutputSlotsCount;

		public GameObject StartConvertButton;
		public GameObject StopConvertButton;
		public GameObject UseButton;

		/// <summary>
		/// Localization keys for helper text, matched to input slots by index; slots past the end
		/// of this list keep the prefab's own text.
		/// </summary>
		public List<string> InputSlotsText;

		public override void Init(GameManager gameManager)
		{
			base.Init(gameManager);
			Hideable = true;
			CenterSideSingle = false;
			RightSideSingle = true;

			// Both slot lists must exist before Refresh runs, because it iterates over them.
			InitInputSlots();
			InitOutputSlots();

			Refresh();

			InputInventory.OnChange += Refresh;
			OutputInventory.OnChange += Refresh;
		}

		protected override void InitSlots()
		{
			//none implemented
		}

		private void InitInputSlots()
		{
			Slots = new List<InventorySlotController>();
			for (int i = 0; i < SlotsCount; i++)
			{
				var slot = NGUITools.AddChild(SlotsGrid.gameObject, SlotItemPrefab);
				slot.name = "Slot_" + i;
				var slotController = slot.GetComponent<InventorySlotController>();
				slotController.Init(GameManager, InputInventory, this, i, false);
				// Example: with 3 input slots and 2 keys, slots 0 and 1 get localized helper text
				// and slot 2 does not.
				if (InputSlotsText.Count > i)
				{
					slotController.HelperText.text = Localization.Get(InputSlotsText[i]);
				}
				Slots.Add(slotController);
			}
			SlotsGrid.Reposition();
		}

		private void InitOutputSlots()
		{
			OutputSlots = new List<InventorySlotController>();
			for (int i = 0; i < OutputSlotsCount; i++)
			{
				var slot = NGUITools.AddChild(OutputSlotsGrid.gameObject, SlotItemPrefab);
				slot.name = "OutputSlot_" + i;
				var slotController = slot.GetComponent<InventorySlotController>();
				slotController.Init(GameManager, OutputInventory, this, i, true);
				OutputSlots.Add(slotController);
			}
			OutputSlotsGrid.Reposition();
		}

		public override void Refresh()
		{
			for (int i = 0; i < Slots.Count; i++)
			{
				// An item holder whose amount has dropped to zero is detached from its slot, so
				// the slot draws as empty.
				if (Slots[i].Item != null && Slots[i].Item.Amount == 0)
				{
					Slots[i].Item = null;
				}
				Slots[i].UpdateView();
			}

			for (int i = 0; i < OutputSlots.Count; i++)
			{
				// Output slots follow the same zero-amount rule as input slots.
				if (OutputSlots[i].Item != null && OutputSlots[i].Item.Amount == 0)
				{
					OutputSlots[i].Item = null;
				}
				OutputSlots[i].UpdateView();
			}
		}

		protected override IEnumerator OnUpdate()
		{
			yield break;
		}

		//======================= PANEL SHOW or END SHOW
		public override bool Show()
		{
			base.Show();
			// Right-side HUD buttons stay hidden for as long as the panel is shown.
			GameManager.Player.MainHud.SetActiveRightButtons(false);
			return true;
		}

		public override void Hide()
		{
			base.Hide();
			GameManager.Player.MainHud.SetActiveRightButtons(true);
		}
	}
}
