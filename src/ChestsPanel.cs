/*
 * A paid chest dialog. Init fills a table of 14 reward bundles keyed 0 to 13 and shows the closed
 * state. The open button either pays 500 caps and rolls a bundle, or, once the chest is open,
 * clears the shown rewards and returns to the closed state. Award displays each reward through a
 * ChestItem and grants it at once. When the player cannot pay, the in-game shop is opened instead.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.Environment;
using Assets.Scripts.UI.Menu;
using UnityEngine;

public class ChestsPanel : Assets.Scripts.UI.UIView {
	/// <summary>
	/// The same value is shown in PriceLabel and charged by PayPrice.
	/// </summary>
	private const int _chestPrice = 500;

	public UIGrid ItemsGrid;
	public GameObject ItemPrefab;
	public GameObject OpenChestButton;
	public GameObject CancelButton;
	public UILabel PriceLabel;
	
	public GameObject OpenObject;
	public GameObject GetObject;
	
	private bool _isOpened;
	
	/// <summary>
	/// Keys must cover 0 to Count-1 without gaps, because Award picks a key with Random.Range(0,
	/// Count). Key 13 is added out of order but still fills that range. A repeated Init overwrites
	/// the keys rather than adding more.
	/// </summary>
	private Dictionary<int, List<AmountItem>> _items = new Dictionary<int, List<AmountItem>>();
	
	private List<GameObject> _currentItems = new List<GameObject>();
	public override void Init(GameManager gameManager) {
		base.Init(gameManager);

		_isOpened = false;
		OpenObject.SetActive(!_isOpened);
		GetObject.SetActive(_isOpened);
		
		PriceLabel.text = _chestPrice.ToString();
		
		_items[0] = new List<AmountItem>() {
			new AmountItem("Bow",1),
			new AmountItem("Arrow",10),
		};
		_items[1] = new List<AmountItem>() {
			new AmountItem("Colt",1),
			new AmountItem("ColtAmmo",10),
		};
		_items[13] = new List<AmountItem>() {
			new AmountItem("Mp44",1),
			new AmountItem("Mp44Ammo",20),
		};
		_items[2] = new List<AmountItem>() {
			new AmountItem("Wood",100),
			new AmountItem("Stone",50),
		};
		_items[3] = new List<AmountItem>() {
			new AmountItem("Bear Rug",1),
			new AmountItem("Wood Plank",100),
		};
		_items[4] = new List<AmountItem>() {
			new AmountItem("CoffeePack",5),
			new AmountItem("MedKit Large",3),
		};
		_items[5] = new List<AmountItem>() {
			new AmountItem("Carbine",1),
			new AmountItem("CarbineAmmo",10),
		};
		_items[6] = new List<AmountItem>() {
			new AmountItem("Bottled Water",6),
			new AmountItem("Meat Grilled",10),
		};
		_items[7] = new List<AmountItem>() {
			new AmountItem("SandResource",50),
		};
		_items[8] = new List<AmountItem>() {
			new AmountItem("Brick",50),
			new AmountItem("Glass Window Wall",5),
		};
		_items[9] = new List<AmountItem>() {
			new AmountItem("LeatherCap",1),
			new AmountItem("LeatherVest",1),
			new AmountItem("LeatherPants",1),
			new AmountItem("LeatherBoots",1),
		};
		_items[10] = new List<AmountItem>() {
			new AmountItem("Boots",1),
			new AmountItem("Cap",1),
			new AmountItem("Pants",1),
			new AmountItem("Vest",1),
		};
		_items[11] = new List<AmountItem>() {
			new AmountItem("Mystical crystal",50),
		};
		
		_items[12] = new List<AmountItem>() {
			new AmountItem("Grenade",10),
		};

		UIEventListener.Get(CancelButton).onClick += OnCancelButtonClick;
		UIEventListener.Get(OpenChestButton).onClick += OnOpenChestButtonClick;
	}

	private void OnOpenChestButtonClick(GameObject go) {
		// Only the reward views are destroyed; the items were already granted in Award.
		if (_isOpened) {//hide items
			foreach (var item in _currentItems) {
				Destroy(item);
			}
			_currentItems.Clear();
			_isOpened = false;
			OpenObject.SetActive(!_isOpened);
			GetObject.SetActive(_isOpened);
		} else {
			// A failed payment charges nothing.
			if (PayPrice()) {//get award
				Award();
			} else {//open store
				var shop = Resources.Load<GameObject>("Prefabs/UI/IngameShopPanel");
				NGUITools.AddChild(UIRoot.list[0].gameObject, shop)
					.GetComponent<UiIngameShopView>().Init(GameManager);
			}
		}
	}

	private void Award() {
		_isOpened = true;
		OpenObject.SetActive(!_isOpened);
		GetObject.SetActive(_isOpened);
		//show items
		var items = _items[Random.Range(0,_items.Count)];
		foreach (var item in items) {
			var chestItem = NGUITools.AddChild(ItemsGrid.gameObject, ItemPrefab)
					.GetComponent<ChestItem>();
			chestItem.Init(item.Item, item.Amount, GameManager);
			// Rewards are granted while they are displayed. Each AddItem call can save and log an
			// event separately.
			chestItem.AddItem();
			_currentItems.Add(chestItem.gameObject);
		}
		// Lays out the newly added children of the grid.
		ItemsGrid.Reposition();
		
		GameManager.SoundManager.PlaySound("open_chest", null, 1);
	}

	private void OnCancelButtonClick(GameObject go) {
		Hide();
	}

	/// <summary>
	/// A balance equal to the price is allowed: 500 caps leaves 0.
	/// </summary>
	private bool PayPrice() {
		var caps = PlayerCaps.GetCaps();
		if (_chestPrice <= caps) {
			caps -= _chestPrice;
			PlayerCaps.WriteCaps(caps);
			return true;
		}
		return false;
	}
}
