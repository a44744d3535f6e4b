/*
 * Fills one shop row either from a single item or from a bundle, then charges the player's caps
 * balance when a buy button is clicked and delivers the goods. Init chooses the display path by
 * whether a bundle was passed, and the same null check later routes BuyClicked to the single-item
 * or the bundle purchase. A successful BuyItem or BuyShopItem adds the goods to the inventory,
 * drops into the world what does not fit, refreshes the inventory panel, saves unless the
 * AnotherPlayerIslands pref is 1, refreshes the shop balance and logs an analytics event. A failed
 * payment switches the shop to the DollarsCategory tab.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.ShopItems;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Menu;
using UnityEngine;

namespace Assets.Scripts.UI.Craft {
	public class ShopSlotController : MonoBehaviour {
		public UISprite IconSprite;
		public UILabel NameLabel;
		public UILabel DescriptionLabel;
		public UILabel PriceLabel;
		public UILabel AmountLabel;
		public GameObject BuyButton;
		public GameObject BuyAndUseButton;
		
		private ItemBase _item;
		private PlayerViewController _playerVC;
		private UiIngameShopView _shopView;
		
		private ShopItem _shopItem;

		/// <summary>
		/// Call this once per slot: the click handlers are added with +=, so a second call would
		/// run each purchase twice per click.
		/// </summary>
		public void Init(ItemBase item, PlayerViewController playerVC, UiIngameShopView shopView,
			ShopItem shopItem = null) {
			_playerVC = playerVC;
			_item = item;
			_shopView = shopView;
			_shopItem = shopItem;
			if (_shopItem == null) {
				InitByItem();
			} else {
				InitByShopItem();
			}

			UIEventListener.Get(BuyButton).onClick += BuyClicked;
			UIEventListener.Get(BuyAndUseButton).onClick += BuyAndUseClicked;
		}

		private void InitByItem() {
			if (AmountLabel != null) {
				AmountLabel.enabled = false;
			}
			IconSprite.spriteName = _item.IconSprite;
			IconSprite.MakePixelPerfect();
			NameLabel.text = Localization.Get(_item.LocalizedName);
			DescriptionLabel.text = Localization.Get(_item.Description);
			PriceLabel.text = _item.ShopPrice.ToString();
			
			BuyAndUseButton.SetActive(_item.Usable);
		}

		private void InitByShopItem() {
			if (AmountLabel != null) {
				AmountLabel.enabled = true;
				// The label shows the value of the last entry the enumeration yields, so a bundle
				// holding Wood 10 then Stone 5 shows 5. An empty bundle keeps the starting value
				// of 1.
				var amount = 1;
				foreach (var current in _shopItem.Items) {
					amount = current.Value;
				}
				AmountLabel.text = amount.ToString();
			}
			IconSprite.spriteName = _shopItem.IconSprite;
			IconSprite.MakePixelPerfect();
			NameLabel.text = Localization.Get(_shopItem.LocalizationName);
			DescriptionLabel.text = Localization.Get(_shopItem.Description);
			PriceLabel.text = _shopItem.Price.ToString();

			// Bundles can only be bought into the inventory, never bought and used at once.
			BuyAndUseButton.SetActive(false);
		}

		private void BuyItem() {
			if (PayPrice()) {
				// When Add returns false, a new holder is built for the world drop rather than
				// reusing the one passed to Add.
				if (!_playerVC.Inventory.Add(ItemHolderFactory.GetItem(_item.Name, 1))) {
					_playerVC.EquipmentPanel.DropPlace.CreateWorldObject(ItemHolderFactory.GetItem(_item.Name, 1));
				}
				_playerVC.InventoryPanel.Refresh();

				// The pref defaults to 0, so progress is saved unless the pref was set to exactly
				// 1.
				var anotherIslands = PlayerPrefs.GetInt("AnotherPlayerIslands", 0) == 1;
				if (!anotherIslands) {
					_playerVC.GameManager.SaveProgress(false, false);
				}
				_shopView.RefreshBalance();

				_playerVC.GameManager.Analytics.LogEvent("Buy", _item.Name, _item.Name);
			} else {
				// Nothing was charged; the player is sent to the tab where more currency can be
				// bought.
				_shopView.SelectCategory("DollarsCategory");
			}
		}

		private void BuyShopItem() {
			if (PayPriceShopItem()) {
				foreach (var current in _shopItem.Items) {
					// Each bundle entry is delivered separately, so some entries can land in the
					// inventory while others are dropped.
					if (!_playerVC.Inventory.Add(ItemHolderFactory.GetItem(current.Key.Name, current.Value))) {
						_playerVC.EquipmentPanel.DropPlace.CreateWorldObject(
							ItemHolderFactory.GetItem(current.Key.Name, current.Value));
					}	
				}
				
				_playerVC.InventoryPanel.Refresh();

				var anotherIslands = PlayerPrefs.GetInt("AnotherPlayerIslands", 0) == 1;
				if (!anotherIslands) {
					_playerVC.GameManager.SaveProgress(false, false);
				}
				_shopView.RefreshBalance();

				_playerVC.GameManager.Analytics.LogEvent("Buy", _shopItem.LocalizationName, _shopItem.LocalizationName);
			} else {
				_shopView.SelectCategory("DollarsCategory");
			}
		}

		public void BuyClicked(GameObject go) {
			if (_shopItem == null) {
				BuyItem();
			} else {
				BuyShopItem();
			}
		}

		/// <summary>
		/// The item is used straight away instead of being stored, so the inventory panel is not
		/// refreshed here.
		/// </summary>
		public void BuyAndUseClicked(GameObject go) {
			if (PayPrice()) {
				_playerVC.UseItem(ItemHolderFactory.GetItem(_item.Name, 1));
				var anotherIslands = PlayerPrefs.GetInt("AnotherPlayerIslands", 0) == 1;
				if (!anotherIslands) {
					_playerVC.GameManager.SaveProgress(false, false);
				}
				_shopView.RefreshBalance();

				_playerVC.GameManager.Analytics.LogEvent("Buy and use", _item.Name, _item.Name);
			} else {
				_shopView.SelectCategory("DollarsCategory");
			}
		}

		/// <summary>
		/// A price equal to the balance is allowed: with 300 caps and a price of 300, 0 is written
		/// and true is returned. With 299 caps nothing is written.
		/// </summary>
		private bool PayPrice() {
			var caps = PlayerCaps.GetCaps();
			if (_item.ShopPrice <= caps) {
				caps -= _item.ShopPrice;
				PlayerCaps.WriteCaps(caps);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// The same rule as PayPrice, checked against the bundle price.
		/// </summary>
		private bool PayPriceShopItem() {
			var caps = PlayerCaps.GetCaps();
			if (_shopItem.Price <= caps) {
				caps -= _shopItem.Price;
				PlayerCaps.WriteCaps(caps);
				return true;
			}
			return false;
		}
	}
}
