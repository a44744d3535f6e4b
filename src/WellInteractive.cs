/*
 * A well that fills empty containers and lets the player drink. Start builds an ItemConvertPanel
 * with one-slot source and destination inventories. It wires the panel's start button to StartWell
 * and its use button to DrinkWater. Like the oil lamp, the well can also be hit, carried and saved
 * with its inventories.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.UI.InventoryControllers;
using UnityEngine;

public class WellInteractive : MonoBehaviour, Assets.Scripts.Models.IDestructibleThing, Assets.Scripts.Models.IInventoryThing, Assets.Scripts.Models.Interactive.IBaseInteractive, Assets.Scripts.Models.Interactive.IMoveable
{
    public GameObject WellPanelPrefab;

	private GameManager _gameManager;
	private ItemConvertPanel _panel;

	private bool _isUsing;

	private Transform _oldParentTransform;

	public float StrengthPoints;
	private float _maxHp;
	public InventoryBase SourceInventory = new InventoryBase();
	public InventoryBase DestinationInventory = new InventoryBase();
	public bool LockMove
	{
		get;
		set;
	}
	public string IsNotUsingLocalization { get { return null; } }

	void Start () {
        _gameManager = FindObjectOfType<GameManager>();
		_panel = _gameManager.DisplayManager.ShowView(WellPanelPrefab, null) as ItemConvertPanel;
		// One slot each, so StartWell only ever reads slot 0.
		SourceInventory.MaxSlotsAmount = 1;
		DestinationInventory.MaxSlotsAmount = 1;
		SourceInventory.Init(null);
		DestinationInventory.Init(null);
		_panel.InputInventory = SourceInventory;
		_panel.OutputInventory = DestinationInventory;
		_panel.Init(_gameManager);
		_panel.Hide();
	
		_maxHp = StrengthPoints;
		
		UIEventListener.Get(_panel.StartConvertButton).onClick += StartWell;
		UIEventListener.Get(_panel.UseButton).onClick += DrinkWater;
	}
	
	/// <summary>
	/// Sets thirst straight to 100, with no container or item needed.
	/// </summary>
	public void DrinkWater(GameObject go){
		_gameManager.Player.Thirst = 100;
	}



	
	/// <summary>
	/// Converts one unit per click: a stack of 3 empty containers becomes 2, and one filled item
	/// goes to the destination. An empty slot or a non-empty packing item leaves everything
	/// unchanged.
	/// </summary>
	public void StartWell(GameObject go = null)
	{
		if (SourceInventory.Slots[0] == null) return;

		var slot = SourceInventory.Slots[0];
		if (slot.Item.IsEmptyPacking)
		{
			// The filled item is created from the name in the source item's PackingItem.
			PlaceResult(ItemHolderFactory.GetItem(slot.Item.PackingItem, 1, -1));
			
			slot.ChangeAmount(-1);
			// An emptied stack becomes null, so the next click returns at the first check.
			if (slot.Amount == 0)
				SourceInventory.Slots[0] = null;
			_panel.Refresh();
		}
	}
	
	private void PlaceResult(ItemHolder itemHolder)
	{
		DestinationInventory.Add(itemHolder);
		_panel.Refresh();
	}

	/// <summary>
	/// Toggles the panel and the player's inventory HUD together, and always returns true.
	/// </summary>
	public bool Use()
	{
		if (!_panel.IsShowing)
		{
			_panel.Show();
			_panel.Refresh();
			_gameManager.Player.MainHud.ShowInventory(false);
		}
		else
		{
			_panel.Hide();
			_gameManager.Player.MainHud.HideInventory();
		}

		return true;
	}

	public bool IsUsing()
	{
		_isUsing = false;
		if (_panel.IsShowing)
			_isUsing = true;
		return _isUsing;
	}

	public void Hide()
	{
		_panel.Hide();
	}

	/// <summary>
	/// Subtracts the item's DamagePoints. At zero or below, the well and its panel are destroyed.
	/// </summary>
	public void Hit(ItemHolder item)
	{
		StrengthPoints -= item.Item.DamagePoints;

		if (StrengthPoints <= 0f)
		{
			SelfDestroy();
		}
	}

	private void SelfDestroy()
	{
		// The panel lives under the UI root, so it goes with the well.
		if (_panel != null)
			Destroy(_panel.gameObject);
		Destroy(gameObject);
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
	/// Index 0 is the source and index 1 is the destination, matching SetInventoryList.
	/// </summary>
	public List<InventoryBase> GetInventoryList()
	{
		var list = new List<InventoryBase>();
		list.Add(SourceInventory);
		list.Add(DestinationInventory);
		return list;
	}

	public void SetInventoryList(List<InventoryBase> inventoryList)
	{
		if (inventoryList != null && inventoryList.Count > 1)
		{
			SourceInventory = inventoryList[0];
			DestinationInventory = inventoryList[1];
		}
	}

	/// <summary>
	/// Attaches the well to the player's drop spawn point and keeps the old parent for Place.
	/// </summary>
	public bool Grab(PlayerViewController player)
	{
		_oldParentTransform = transform.parent;
		transform.parent = player.DropObjectSpawnPlace.transform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		GetComponent<Rigidbody>().isKinematic = true;
		return true;
	}

	public bool Place()
	{
		transform.parent = _oldParentTransform;
		GetComponent<Rigidbody>().isKinematic = false;
		return true;
	}
}
