using System.Collections.Generic;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.MultiplayerWorld;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
	/// <summary>
	/// A zone that grows mineable resources (trees, rocks) when the island starts. Its position
	/// and scale set the rectangle on the terrain; each of Amount places gets a resource with a
	/// chance of AppearPercent.
	/// </summary>
	public class CraftResourseZone : MonoBehaviour
	{
		public List<GameObject> ResourcePrefabs;
		public int Amount;
		public float AppearPercent = 100f;

		protected GameManager _gameManager;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			SpawnResources();
		}

		protected virtual void SpawnResources()
		{
			if (ResourcePrefabs == null || ResourcePrefabs.Count == 0)
				return;

			for (var i = 0; i < Amount; i++)
			{
				if (Random.Range(0f, 100f) >= AppearPercent)
					continue;
				var prefab = ResourcePrefabs[Random.Range(0, ResourcePrefabs.Count)];
				var resource = Instantiate(prefab, GetPointInside(), Quaternion.Euler(0f, Random.Range(0f, 360f), 0f));
				var spawner = resource.GetComponent<CraftResourceSpawner>();
				spawner.PrefabName = prefab.name;
				spawner.InitGM(_gameManager);
				WorldObjectsPool.AddResourceSpawner(spawner);
			}
		}

		private Vector3 GetPointInside()
		{
			var point = transform.position + new Vector3(Random.Range(-transform.localScale.x / 2, transform.localScale.x / 2), 0f,
				Random.Range(-transform.localScale.z / 2, transform.localScale.z / 2));
			var terrain = Terrain.activeTerrain;
			if (terrain != null)
				point.y = terrain.SampleHeight(point) + terrain.transform.position.y;
			return point;
		}
	}
}
