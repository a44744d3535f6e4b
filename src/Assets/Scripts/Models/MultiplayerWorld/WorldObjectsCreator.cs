/*
 * Spawns and removes dropped world items and resource spawners, keeps them registered in the
 * static WorldObjectsPool, and keeps them in step with other players. Local actions send a JSON
 * message to everyone, but only when the player has a multiplayer controller. The *Incoming
 * methods apply messages from peers and pass explicit global ids, so nothing is sent back.
 * Incoming creates also move the pool's free-id counters so that ids handed out later do not
 * collide. Init must run before the methods that use the game manager.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Multiplayer;
using Assets.Scripts.Multiplayer.JsonMessages;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;
using UnityEngine;

namespace Assets.Scripts.Models.MultiplayerWorld
{
	public class WorldObjectsCreator : MonoBehaviour
	{
		private GameManager _gameManager;
		/// <summary>
		/// Prefabs loaded with Resources.Load, cached by prefab name so each spawner prefab is
		/// loaded only once however many spawners use it.
		/// </summary>
		private Dictionary<string,GameObject> _prefabsDictionary = new Dictionary<string, GameObject>();

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
		}
			
		/// <summary>
		/// An itemId of -1 means a local drop: the pool assigns the next free id and the drop is
		/// broadcast. Any other value is an id received from a peer and is kept as it is.
		/// </summary>
		public void CreateWorldItem(ItemHolder item, Vector3 position, Vector3 rotation, int itemId = -1)
		{
			GameObject itemObject=null;
			WorldItem worldObject=null;
			if (!String.IsNullOrEmpty(item.Item.Prefab))
			{
				itemObject = _gameManager.ResourcesManager.Instantiate(item.Item.Prefab);
			}
			// Reached both when the item has no prefab name and when instantiating that name
			// yields null; the generic prefab then takes the item's name as its type.
			if (itemObject == null)
			{
				itemObject = _gameManager.ResourcesManager.Instantiate(item.Item.DefaultPrefab);
				itemObject.GetComponent<WorldItem>().ItemType = item.Item.Name;
			}
			worldObject = itemObject.GetComponent<WorldItem>();
			worldObject.Amount = item.Amount;
			worldObject.LocalizationName = item.Item.LocalizedName;
			worldObject.CurrentDurability = item.Item.CurrentDurability;
			worldObject.Init(_gameManager);

			if (itemId != -1)
			{
				worldObject.GlobalId = itemId;
			}

			itemObject.transform.position = position;
			itemObject.transform.rotation = Quaternion.Euler(rotation);
			// With itemId -1 the pool stores the item under FreeId, writes that id into GlobalId
			// and increments FreeId. A given id overwrites any entry already stored under it.
			WorldObjectsPool.AddWorldItem(worldObject, itemId);
            // The drop notice is shown for items arriving from peers as well as for local drops.
            string message = Localization.Get("dropped") + ": " + Localization.Get(item.Item.LocalizedName);
            _gameManager.Player.MainHud.InfoLog.ShowText(message, -1f, InfoLogTextColor.Red);

			if (itemId == -1)
			{ 
				var mp = _gameManager.Player.GetMultiplayerController();
				if (mp != null)
				{
					// The pool has already moved FreeId past this item's id, so the message
					// carries the next free id for peers to adopt. Example: a drop registered as 4
					// leaves FreeId at 5, and 5 is sent.
					var messageToSend = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateWorldItem", new List<WorldItem>(){worldObject}, WorldObjectsPool.FreeId);
					var messageJson = fastJSON.JSON.Instance.ToJSON(messageToSend);
					_gameManager.JsonMessagesManager.SendMessageToAll(messageJson);
				}
			}
		}

		/// <summary>
		/// Each entry carries a GlobalItemId, so CreateWorldItem registers it under that id and
		/// does not send it again. An entry carrying -1 would instead be handled as a local drop.
		/// </summary>
		public void CreateWorldItemIncoming(JM_CreateWorldItem message)
		{
			int freeId = 0;
			foreach (var item in message.Items)
			{
				ItemHolder holder = FactoryManager.ItemHolderFactory.GetItem(item.ItemId, item.ItemAmount, item.Durability);
				CreateWorldItem(holder, new Vector3(item.PosX, item.PosY, item.PosZ), new Vector3(item.RotX, item.RotY, item.RotZ), item.GlobalItemId);
				if (item.GlobalItemId > freeId)
				{
					freeId = item.GlobalItemId;
				}
			}
			// The sender's counter wins when it is present; otherwise the counter goes one past
			// the highest id seen. Example: ids 3 and 7 with CurrentFreeId -1 give FreeId 8, and
			// an empty list gives 1.
			if (message.CurrentFreeId != -1)
			{
				WorldObjectsPool.FreeId = message.CurrentFreeId;
			}
			else
			{
				WorldObjectsPool.FreeId = freeId+1;
			}

		}

		public void RemoveWorldItemIncoming(JM_RemoveWorldItem message)
		{
			foreach (var item in message.ItemIds)
			{
				WorldObjectsPool.RemoveWorldItem(item);
			}
		}




		public void RemoveWorldItem(WorldItem item)
		{
			// A GlobalId of -1 means the item was never registered, so it is destroyed directly
			// and nothing is sent.
			if (item.GlobalId == -1)
			{
				item.DestroyItem();
			}
			else
			{
				var mp = _gameManager.Player.GetMultiplayerController();
				if (mp != null)
				{
					// The message is built from the item before the pool removal below destroys
					// it.
					var messageToSend = FactoryManager.JsonMessageFactory.BuildMessage("JM_RemoveWorldItem", new List<WorldItem>(){item});
					var messageJson = fastJSON.JSON.Instance.ToJSON(messageToSend);
					_gameManager.JsonMessagesManager.SendMessageToAll(messageJson);
				}
				WorldObjectsPool.RemoveWorldItem(item.GlobalId);
			}

		}

		/// <summary>
		/// Only broadcasts the removal; this method neither unregisters nor destroys the spawner
		/// locally.
		/// </summary>
		public void RemoveResourceSpawner(CraftResourceSpawner item)
		{
			var mp = _gameManager.Player.GetMultiplayerController();
			if (mp != null)
			{
				var messageToSend = FactoryManager.JsonMessageFactory.BuildMessage("JM_RemoveResourceSpawner", new List<CraftResourceSpawner>(){item});
				var messageJson = fastJSON.JSON.Instance.ToJSON(messageToSend);
				_gameManager.JsonMessagesManager.SendMessageToAll(messageJson);
			}
		}



		public void CreateResourceSpawnersIncoming(JM_CreateResourceSpawner message)
		{
			int freeId = 0;
			foreach (var item in message.Items)
			{
				// A prefab name with no path in GameResourcesPaths is skipped entirely: it is not
				// spawned, and its id does not count toward the free-id result below.
				if (!_prefabsDictionary.ContainsKey(item.PrefabName))
				{
					if (!GameResourcesPaths.Paths.ContainsKey(item.PrefabName))
					{
						continue;
					}
					_prefabsDictionary[item.PrefabName] = Resources.Load<GameObject>(GameResourcesPaths.Paths[item.PrefabName]);
				}
				var spawnerObject = Instantiate(_prefabsDictionary[item.PrefabName], new Vector3(item.PosX, item.PosY, item.PosZ), Quaternion.Euler(new Vector3(item.RotX,item.RotY,item.RotZ)));
				var spawner = spawnerObject.GetComponent<CraftResourceSpawner>();
				spawner.Amount = item.Amount;
				spawner.MaxMinedAmount = item.MaxMinedAmount;
				spawner.MinMinedAmount = item.MinMinedAmount;
				spawner.PrefabName = item.PrefabName;
				spawner.StepMining = item.StepMining;
				spawner.GlobalId = item.GlobalItemId;
				spawner.SelfDestroyWhenEmpty = item.SelfDestroyWhenEmpty;
				spawner.ResourceType = (CraftResourceType) item.ResourceType;
				// The spawner is in the pool under its received global id before InitGM runs.
				WorldObjectsPool.AddResourceSpawner(spawner, spawner.GlobalId);
				spawner.InitGM(_gameManager);
				if (item.GlobalItemId > freeId)
				{
					freeId = item.GlobalItemId;
				}
			}
			// Same rule as for world items, applied to the spawner counter.
			if (message.CurrentFreeId != -1)
			{
				WorldObjectsPool.FreeResSpawnerId = message.CurrentFreeId;
			}
			else
			{
				WorldObjectsPool.FreeResSpawnerId = freeId+1;
			}
		}

		public void RemoveResourceSpawnerIncoming(JM_RemoveResourceSpawner message)
		{
			foreach (var item in message.ItemIds)
			{
				WorldObjectsPool.RemoveResourceSpawner(item);
			}
		}
	}
}
