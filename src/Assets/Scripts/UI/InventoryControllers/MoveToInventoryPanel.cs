/*
 * Dialog for moving part or all of a stack from one slot to another. Show records the source and
 * destination slots and the source item, then sets the scrollbar to full. The minus and plus
 * buttons step the bar by one item's share, and Update shows the rounded count every frame.
 * OnOkClicked turns the bar value into a count. It then moves the whole stack by merging, swapping
 * or placing it, or splits off a new holder. Finally it redraws both slots and hides the dialog.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class MoveToInventoryPanel : MonoBehaviour
	{
		public GameObject MinusButton;
		public GameObject PlusButton;

		public UISprite IconSprite;
		public UILabel ItemNameLabel;
		public UILabel ItemDescriptionLabel;
		public UILabel AmountLabel;
		public UIScrollBar ScrollBar;

		public GameObject RootObject;

		private ItemHolder _item;

		private InventorySlotController _sourceSlot;
		private InventorySlotController _destSlot;

		public void Show(InventorySlotController sourceSlot, InventorySlotController destSlot)
		{
			// _item is the source slot's holder itself, so the maximum shown follows that holder's
			// amount.
			_item = sourceSlot.Item;

			_sourceSlot = sourceSlot;
			_destSlot = destSlot;

			IconSprite.spriteName = _item.Item.IconSprite;
			ItemNameLabel.text = Localization.Get(_item.Item.LocalizedName);
			ItemDescriptionLabel.text = Localization.Get(_item.Item.LocalizedType);
			RootObject.SetActive(true);
			// The bar starts full, so pressing OK without adjusting it moves the whole stack.
			ScrollBar.value = 1;
			if (PlusButton != null)
			{
				// Removing the handler before adding it keeps one handler per button across
				// repeated Show calls.
				UIEventListener.Get(PlusButton).onClick -= OnPlusClick;
				UIEventListener.Get(PlusButton).onClick += OnPlusClick;
			}
			if (MinusButton != null)
			{
				UIEventListener.Get(MinusButton).onClick -= OnMinusClick;
				UIEventListener.Get(MinusButton).onClick += OnMinusClick;
			}
		}

		private void OnMinusClick(GameObject go)
		{
			// One click moves the bar by one item's share of the stack; with 4 items that is 0.25.
			ScrollBar.value -= 1f / _item.Amount;
		}

		private void OnPlusClick(GameObject go)
		{
			ScrollBar.value += 1f / _item.Amount;
		}

		public void Hide()
		{
			RootObject.SetActive(false);
		}

		private void Update()
		{
			if (_item != null)
			{
				// The count is rounded to the nearest item, so each minus or plus click moves it by
				// exactly one.
				AmountLabel.text = Mathf.RoundToInt(ScrollBar.value * _item.Amount) + " / " + _item.Amount;
			}
		}

		public void OnOkClicked()
		{
			if (_item != null)
			{
				// Example: a bar value of 0.4 with 7 items gives RoundToInt(2.8) = 3 items to
				// move.
				int count = Mathf.RoundToInt(ScrollBar.value * _item.Amount);
				// A count of zero changes nothing, but the dialog still closes.
				if (count > 0)
				{
					if (count == _item.Amount)
					{
						if (_destSlot.Item != null)
						{
							// Same item and stackable: the amount merges into the destination, and
							// the source holder is removed from its inventory.
							if (_destSlot.Item.Item.Name == _sourceSlot.Item.Item.Name && _sourceSlot.Item.Item.IsStackable)
							{
								_destSlot.Item.ChangeAmount(count);
								_sourceSlot.Inventory.Remove(_sourceSlot.Item);
								_sourceSlot.Item = null;
							}
							else
							{
								// Otherwise the two holders trade slots.
								var destSlotItemHolder = _destSlot.Item;
								_destSlot.Item = _sourceSlot.Item;
								_sourceSlot.Item = destSlotItemHolder;
							}
						}
						else
						{
							// Empty destination: the holder itself moves over and is removed from
							// the source inventory.
							_destSlot.Item = _sourceSlot.Item;
							_sourceSlot.Inventory.Remove(_sourceSlot.Item);
							_sourceSlot.Item = null;
						}
					}
					else if (count < _item.Amount)
					{
						if (_destSlot.Item == null)
						{
							// Partial move into an empty slot: a new holder with the chosen count
							// is made, and the source is reduced by the same count.
							_destSlot.Item = FactoryManager.ItemHolderFactory.GetItem(_sourceSlot.Item.Item.Name, count, -1);
							_sourceSlot.Item.ChangeAmount(-count);
						}
						else if (_destSlot.Item.Item.Name == _sourceSlot.Item.Item.Name && _sourceSlot.Item.Item.IsStackable)
						{
							_destSlot.Item.ChangeAmount(count);
							_sourceSlot.Item.ChangeAmount(-count);
						}
						else if (_destSlot.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(_sourceSlot.Item.Item.Name, count, -1)))
						{
							_sourceSlot.Item.ChangeAmount(-count);
						}
					}
					_destSlot.UpdateView();
					_sourceSlot.UpdateView();
				}
			}
			Hide();
		}

		public void OnCancelClicked()
		{
			Hide();
		}
	}
}
