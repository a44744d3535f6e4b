/*
 * Turns burning fuel into stored energy, then spends that energy cooking items from a two-slot
 * source inventory into a two-slot destination inventory, shown through an ItemConvertPanel. Start
 * builds and hides the panel, wires its start and stop buttons to StartFire and StopFire, and can
 * light the lamp straight away. While the lamp burns, Update counts time until the current fuel
 * unit runs out. It then banks that unit's energy, lets RefreshCooking spend it, and calls
 * StartFire to pull the next Jir unit from the source inventory. The lamp can also be hit,
 * carried, and saved with its inventories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.UI.InventoryControllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
	public class OilLampInteractive : MonoBehaviour, IConverter, IDestructibleThing, IInventoryThing, IBaseInteractive, IMoveable
	{
		/// <summary>
		/// Receives cooked results. SourceInventory below holds both Jir fuel and the items waiting
		/// to be cooked. SetInventoryList replaces both inventories as whole objects.
		/// </summary>
		public InventoryBase DestinationInventory = new InventoryBase();
		public InventoryBase SourceInventory = new InventoryBase();

		public GameObject LightGameObject;

		/// <summary>
		/// The single fuel unit now burning, taken out of SourceInventory. It becomes null once
		/// that unit burns out.
		/// </summary>
		public ItemHolder CurrentFuel;
		public AudioSource AudioSource;

		public GameObject PanelPrefab;

		public float StrengthPoints;
		private float _maxHp;

		/// <summary>
		/// Energy banked from burnt fuel. RefreshCooking spends it, and resets it to zero when no
		/// source item can be cooked here.
		/// </summary>
		private float _energyAccumulated;
		/// <summary>
		/// Counts seconds toward _currentBurnOutTime, which is the TimeOfBurning of the current
		/// fuel.
		/// </summary>
		private float _currentBurnTime;
		private float _currentBurnOutTime;

		private Transform _oldParentTransform;

		private bool _isUsing;

		private GameManager _gameManager;
		private ItemConvertPanel _panel;

        public bool LockMove { get; set; }
        public string IsNotUsingLocalization { get { return null; } }
		public bool IsBurning { get; private set; }
		public bool AutoStart { get; set; }

		private void Start()
		{
			_gameManager = FindObjectOfType<GameManager>();
			_panel = _gameManager.DisplayManager.ShowView(PanelPrefab, null) as ItemConvertPanel;
			// Slot counts are set before each inventory's Init call and before the panel is given
			// the inventories.
			SourceInventory.MaxSlotsAmount = 2;
			DestinationInventory.MaxSlotsAmount = 2;
			SourceInventory.Init(null);
			DestinationInventory.Init(null);
			_panel.InputInventory = SourceInventory;
			_panel.OutputInventory = DestinationInventory;
			_panel.Init(_gameManager);
			_panel.Hide();
			
			// The button passes a GameObject, which the optional parameter of StartFire and
			// StopFire accepts.
			UIEventListener.Get(_panel.StartConvertButton).onClick += StartFire;
			UIEventListener.Get(_panel.StopConvertButton).onClick += StopFire;
			LightGameObject.SetActive(false);

			// The strength set in the inspector becomes the maximum that GetMaxHp reports.
			_maxHp = StrengthPoints;

			if (AutoStart)
				StartFire();
		}

		private void Update()
		{
			if (IsBurning)
			{
				_currentBurnTime += Time.deltaTime;
				// With a TimeOfBurning of 30, about 30 burning seconds pass before this branch
				// banks the fuel's energy, clears the fuel and moves straight on to the next unit.
				if (_currentBurnTime >= _currentBurnOutTime)
				{
					_energyAccumulated += CurrentFuel.Item.EnergyOfBurning;
					RefreshCooking();
					CurrentFuel = null;
					_currentBurnTime = 0f;
					IsBurning = false;
					LightGameObject.SetActive(false);
					// Relights from the source inventory. If no Jir is left, the lamp stays dark.
					StartFire();
				}
			}
		}

		/// <summary>
		/// If the current fuel still has some amount left (for example after StopFire), burning
		/// resumes with it. Otherwise the source slots are scanned in order, and one unit of the
		/// first Jir stack becomes CurrentFuel. Nothing happens if the lamp is already burning or
		/// no Jir is found.
		/// </summary>
		public void StartFire(GameObject go = null)
		{
			if (IsBurning)
				return;
			if (CurrentFuel != null && CurrentFuel.Amount > 0)
			{
				_currentBurnOutTime = CurrentFuel.Item.TimeOfBurning;
				IsBurning = true;
				LightGameObject.SetActive(true);
			}
			else
			{
				for (int i = 0; i < SourceInventory.Slots.Count; i++)
				{
					var slot = SourceInventory.Slots[i];
					if (slot != null && slot.Item is Jir && slot.Amount > 0)
					{
						// In this branch there is never usable fuel, so the first Jir stack found
						// is always taken and the method returns.
						if (CurrentFuel == null || CurrentFuel.Amount == 0)
						{
							CurrentFuel = new ItemHolder(slot.Item as Jir, 1);
							slot.ChangeAmount(-1);
							_currentBurnOutTime = CurrentFuel.Item.TimeOfBurning;
							// An emptied stack becomes null, which the loops here skip.
							if (slot.Amount == 0)
								SourceInventory.Slots[i] = null;
							_panel.Refresh();

							IsBurning = true;
							LightGameObject.SetActive(true);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only pauses the burn: CurrentFuel and the elapsed burn time are kept, so StartFire
		/// resumes the same unit.
		/// </summary>
		public void StopFire(GameObject go = null)
		{
			IsBurning = false;
			LightGameObject.SetActive(false);
		}

		/// <summary>
		/// Cooks at most one unit per eligible slot on each call. Each unit needs EnergyToCook
		/// strictly below the banked energy. Example: with 50 banked and two slots costing 30 each,
		/// the first cooks and leaves 20, and the second is skipped.
		/// </summary>
		private void RefreshCooking()
		{
			bool canCooked = false;
			for (int i = 0; i < SourceInventory.Slots.Count; i++)
			{
				var slot = SourceInventory.Slots[i];
				if (slot != null && slot.Amount > 0 && slot.Item.CookingResult != null && slot.Item.ItemConverterTypes.Contains(ItemConverterType.OilLamp))
				{
					canCooked = true;
					if (slot.Item.EnergyToCook < _energyAccumulated)
					{
						_energyAccumulated -= slot.Item.EnergyToCook;
						slot.ChangeAmount(-1);
						foreach (var itemAmount in slot.Item.CookingResult)
						{
							PlaceResult(new ItemHolder(itemAmount.Key, itemAmount.Value));
						}
						if (slot.Amount == 0)
							SourceInventory.Slots[i] = null;
						_panel.Refresh();
					}
				}
			}

			// Energy is kept while cookable items are waiting, even ones too costly for now, so it
			// builds up across fuel units.
			if (!canCooked)
				_energyAccumulated = 0f;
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

		/// <summary>
		/// Reports true exactly while the panel is showing.
		/// </summary>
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
		/// Subtracts the hitting item's DamagePoints. At zero or below, the lamp and its panel are
		/// destroyed.
		/// </summary>
		public void Hit(ItemHolder item)
		{
			StrengthPoints -= item.Item.DamagePoints;

			if (StrengthPoints <= 0f)
			{
				SelfDestroy();
			}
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
		/// Order matters: SetInventoryList reads index 0 as the source and index 1 as the
		/// destination.
		/// </summary>
		public List<InventoryBase> GetInventoryList()
		{
			var list = new List<InventoryBase>();
			list.Add(SourceInventory);
			list.Add(DestinationInventory);
			return list;
		}

		/// <summary>
		/// A null list, or one with fewer than two inventories, leaves the current inventories in
		/// place.
		/// </summary>
		public void SetInventoryList(List<InventoryBase> inventoryList)
		{
			if (inventoryList != null && inventoryList.Count > 1)
			{
				SourceInventory = inventoryList[0];
				DestinationInventory = inventoryList[1];
			}
		}

		/// <summary>
		/// Parents the lamp to the player's drop spawn point and stores the old parent for Place.
		/// The Rigidbody is made kinematic so physics does not pull the lamp away.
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

		/// <summary>
		/// Restores the parent saved by Grab and gives the body back to physics.
		/// </summary>
		public bool Place()
		{
			transform.parent = _oldParentTransform;
			GetComponent<Rigidbody>().isKinematic = false;
			return true;
		}

		private void SelfDestroy()
		{
			// The panel lives under the UI root, so it goes with the lamp.
			if (_panel != null)
				Destroy(_panel.gameObject);
			Destroy(gameObject);
		}

	}
}
