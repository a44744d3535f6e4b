/*
 * Records each object the player lays on the ground against its item name and turns those records
 * into save models, and rebuilds objects from save models through the item's
 * GroundPlacementPrefab, restoring position, rotation, active state, island name and inventory
 * contents. GetItemsToSerialize puts the other-island models it was given back in front of this
 * island's objects, so PlaceSavedItems must run first for them to be written out again.
 * ToSaveModel and ToInventory convert inventories slot by slot in each direction, keeping empty
 * slots as null so slot positions line up.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	/// <summary>
	/// Keeps the objects the player put on the ground (campfires, boxes, furnaces...) for the
	/// save, and lays them again from it. Items saved on other islands are kept as they were.
	/// </summary>
	public class GroundPlacedItemsController : MonoBehaviour
	{
		/// <summary>
		/// Item name paired with the laid object; pairs whose object has since been destroyed are
		/// dropped at the next GetItemsToSerialize.
		/// </summary>
		private readonly List<KeyValuePair<string, GameObject>> _placedItems = new List<KeyValuePair<string, GameObject>>();
		/// <summary>
		/// Models from other islands, held unchanged; calling PlaceSavedItems twice with
		/// anotherIsland false adds them twice.
		/// </summary>
		private readonly List<GroundItemSaveModel> _otherIslandsItems = new List<GroundItemSaveModel>();

		public void ItemPlaced(ItemBase item, GameObject placedObject)
		{
			_placedItems.Add(new KeyValuePair<string, GameObject>(item.Name, placedObject));
		}

		/// <summary>
		/// Lays the saved items of this island. Another player's items are laid but not kept, so
		/// they never go into this player's save.
		/// </summary>
		public void PlaceSavedItems(List<GroundItemSaveModel> items, GameManager gameManager, bool anotherIsland = false)
		{
			foreach (var model in items)
			{
				// Application.loadedLevelName is the current scene, so only models saved on this
				// island are laid.
				if (model.IslandName != Application.loadedLevelName)
				{
					if (!anotherIsland)
						_otherIslandsItems.Add(model);
					continue;
				}

				var item = FactoryManager.ItemBaseFactory.GetItem(model.ItemName);
				// An unknown item name, or an item with no ground prefab, is skipped and so also
				// drops out of the next save.
				if (item == null || string.IsNullOrEmpty(item.GroundPlacementPrefab))
					continue;
				var placedObject = Instantiate(Resources.Load<GameObject>(item.GroundPlacementPrefab));
				placedObject.transform.position = new Vector3(model.PosX, model.PosY, model.PosZ);
				placedObject.transform.rotation = Quaternion.Euler(model.Pitch, model.Yaw, model.Roll);
				// Prefabs lacking a GroundItemController get one, so the island name survives the
				// next GetItemsToSerialize.
				var itemController = placedObject.GetComponent<GroundItemController>() ?? placedObject.AddComponent<GroundItemController>();
				itemController.IslandName = model.IslandName;

				var inventoryThing = placedObject.GetComponent<IInventoryThing>();
				if (inventoryThing != null && model.InventoryList != null)
				{
					var inventories = new List<InventoryBase>();
					foreach (var inventoryModel in model.InventoryList.InventoryList)
					{
						inventories.Add(ToInventory(inventoryModel));
					}
					inventoryThing.SetInventoryList(inventories);
				}
				placedObject.SetActive(model.IsActive);

				if (!anotherIsland)
					ItemPlaced(item, placedObject);
			}
		}

		public List<GroundItemSaveModel> GetItemsToSerialize()
		{
			// Other islands' models come first, then this island's objects in the order they were
			// placed.
			var models = new List<GroundItemSaveModel>(_otherIslandsItems);
			_placedItems.RemoveAll(pair => pair.Value == null);
			foreach (var pair in _placedItems)
			{
				var placedTransform = pair.Value.transform;
				// Euler angles come back in degrees, in the same x, y, z order that
				// Quaternion.Euler takes on load.
				var angles = placedTransform.rotation.eulerAngles;
				var model = new GroundItemSaveModel
				{
					ItemName = pair.Key,
					IsActive = pair.Value.activeSelf,
					PosX = placedTransform.position.x,
					PosY = placedTransform.position.y,
					PosZ = placedTransform.position.z,
					Pitch = angles.x,
					Yaw = angles.y,
					Roll = angles.z
				};

				var itemController = pair.Value.GetComponent<GroundItemController>();
				if (itemController != null)
					model.IslandName = itemController.IslandName;

				var destructible = pair.Value.GetComponent<IDestructibleThing>();
				if (destructible != null)
					model.CurrentHp = destructible.GetHp();

				var inventoryThing = pair.Value.GetComponent<IInventoryThing>();
				if (inventoryThing != null)
				{
					model.InventoryList = new InventoryBaseListSaveModel();
					foreach (var inventory in inventoryThing.GetInventoryList())
					{
						model.InventoryList.InventoryList.Add(ToSaveModel(inventory));
					}
				}
				models.Add(model);
			}
			return models;
		}

		private static InventoryBaseSaveModel ToSaveModel(InventoryBase inventory)
		{
			var saveModel = new InventoryBaseSaveModel { SlotAmount = inventory.MaxSlotsAmount };
			foreach (var slot in inventory.Slots)
			{
				// Empty slots stay as null entries so indices are kept; slots Wood×5, empty,
				// Stone×2 save as three entries with null in the middle.
				saveModel.Items.Add(slot == null || slot.Item == null
					? null
					: new ItemHolderSaveModel { ItemName = slot.Item.Name, Amount = slot.Amount, CurrentDurability = slot.Item.CurrentDurability });
			}
			return saveModel;
		}

		private static InventoryBase ToInventory(InventoryBaseSaveModel saveModel)
		{
			var inventory = new InventoryBase { MaxSlotsAmount = saveModel.SlotAmount };
			inventory.Init(null);
			// The loop stops at the shorter of the saved items and Slots; with SlotAmount 4 and
			// six saved items the last two are dropped.
			for (var i = 0; i < saveModel.Items.Count && i < inventory.Slots.Count; i++)
			{
				var itemModel = saveModel.Items[i];
				if (itemModel != null)
					inventory.Slots[i] = FactoryManager.ItemHolderFactory.GetItem(itemModel.ItemName, itemModel.Amount, itemModel.CurrentDurability);
			}
			return inventory;
		}
	}
}
