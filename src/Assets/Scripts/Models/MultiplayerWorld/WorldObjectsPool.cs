/*
 * Static registries of networked world objects, keyed by global id, with one running counter for
 * world items and another for resource spawners. The add methods either take the next counter
 * value or store under an explicit id. The remove methods destroy the object and drop its entry,
 * and ClearWorld destroys everything and resets both counters to 0. Each method first creates its
 * dictionary if it is null, so ResourceSpawnersPool needs no setup.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.MapConstructions;
using UnityEngine;

namespace Assets.Scripts.Models.MultiplayerWorld
{
	public class WorldObjectsPool
	{
		/// <summary>
		/// Next id for a world item added with id -1; incoming create messages also overwrite it.
		/// </summary>
		public static int FreeId;
		public static int FreeResSpawnerId;
		public static Dictionary<int, WorldItem> WorldItemsPool = new Dictionary<int, WorldItem>();
		public static Dictionary<int, CraftResourceSpawner> ResourceSpawnersPool;
		public static Dictionary<int, IBaseInteractive> InteractiveObjectsPool;
		public static Dictionary<int, ConstructionFoundationController> ConstructionFoundationsPool;


		public static void AddWorldItem(WorldItem item, int globalId = -1)
		{
			if (WorldItemsPool == null)
			{
				WorldItemsPool = new Dictionary<int, WorldItem>();
			}
			if (globalId == -1)
			{
				WorldItemsPool[FreeId] = item;
				item.GlobalId = FreeId;
				FreeId++;
			}
			else
			{
				// An object already stored under the same id is replaced without being destroyed.
				WorldItemsPool[globalId] = item;
				item.GlobalId = globalId;
			}
		}

		public static void RemoveWorldItem(int item)
		{
			if (WorldItemsPool == null)
			{
				WorldItemsPool = new Dictionary<int, WorldItem>();
			}
			// Unknown ids are ignored.
			if (WorldItemsPool.ContainsKey(item))
			{
				WorldItemsPool[item].DestroyItem();
				WorldItemsPool.Remove(item);
			}
		}


		public static void AddResourceSpawner(CraftResourceSpawner item, int globalId = -1)
		{
			if (ResourceSpawnersPool == null)
			{
				ResourceSpawnersPool = new Dictionary<int, CraftResourceSpawner>();
			}
			if (globalId == -1)
			{
				ResourceSpawnersPool[FreeResSpawnerId] = item;
				item.GlobalId = FreeResSpawnerId;
				FreeResSpawnerId++;
			}
			else
			{
				ResourceSpawnersPool[globalId] = item;
				item.GlobalId = globalId;
			}
		}

		public static void RemoveResourceSpawner(int item)
		{
			if (ResourceSpawnersPool == null)
			{
				ResourceSpawnersPool = new Dictionary<int, CraftResourceSpawner>();
			}
			if (ResourceSpawnersPool.ContainsKey(item))
			{
				// OnDestroyState is checked so that a spawner already being destroyed is not
				// destroyed again; its entry is removed either way.
				if (!ResourceSpawnersPool[item].OnDestroyState)
				{
					ResourceSpawnersPool[item].DestroyObject();
				}
				ResourceSpawnersPool.Remove(item);
			}
		}

		public static void ClearWorld()
		{
			if (WorldItemsPool == null)
			{
				WorldItemsPool = new Dictionary<int, WorldItem>();
			}
			foreach (var item in WorldItemsPool)
			{
				item.Value.DestroyItem();
			}
			WorldItemsPool.Clear();
			// Counters restart at 0, so ids are handed out again from the start after a clear.
			FreeId = 0;

			if (ResourceSpawnersPool == null)
			{
				ResourceSpawnersPool = new Dictionary<int, CraftResourceSpawner>();
			}
			foreach (var item in ResourceSpawnersPool)
			{
				item.Value.DestroyObject();
			}
			ResourceSpawnersPool.Clear();
			FreeResSpawnerId = 0;
		}

	}
}
