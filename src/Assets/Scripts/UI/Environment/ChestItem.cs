/*
 * Shows one chest reward's icon and amount and grants it through AddItem. AddItem puts the reward
 * into the player's inventory, or drops it into the world when it does not fit, refreshes the
 * inventory panel, saves unless the AnotherPlayerIslands pref is 1 and logs an "Open Chest" event.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.Environment {
	public class ChestItem : MonoBehaviour {
		public UISprite IconSprite;
		public UILabel AmountLabel;
		
		private GameManager _gameManager;
		
		private ItemBase _item;
		private int _amount;
		
		public void Init(ItemBase item, int amount, GameManager gameManager) {
			_gameManager = gameManager;
			_item = item;
			_amount = amount;
			
			IconSprite.spriteName = item.IconSprite;
			IconSprite.MakePixelPerfect();
			AmountLabel.text = amount.ToString();
		}

		/// <summary>
		/// Needs Init first. Each call grants the reward again, because nothing here marks it as
		/// taken.
		/// </summary>
		public void AddItem() {
			if (!_gameManager.Player.Inventory.Add(ItemHolderFactory.GetItem(_item.Name, _amount))) {
				_gameManager.Player.EquipmentPanel.DropPlace.CreateWorldObject(ItemHolderFactory.GetItem(_item.Name, _amount));
			}
			_gameManager.Player.InventoryPanel.Refresh();

			var anotherIslands = PlayerPrefs.GetInt("AnotherPlayerIslands", 0) == 1;
			if (!anotherIslands) {
				_gameManager.Player.GameManager.SaveProgress(false, false);
			}

			_gameManager.Player.GameManager.Analytics.LogEvent("Open Chest", _item.Name, _item.Name);
		}
	}
}
