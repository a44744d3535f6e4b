using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;
using UnityEngine;

namespace Assets.Scripts.Controllers.CraftResources
{
	/// <summary>
	/// A tree, rock or bush holding Amount units of one resource. Each hit of a fitting tool mines
	/// some of it (with StepMining, between MinMinedAmount and MaxMinedAmount times the tool's
	/// factor; otherwise all at once). Once empty it gives nothing more, and with
	/// SelfDestroyWhenEmpty it falls and leaves the world.
	/// </summary>
	public class CraftResourceSpawner : MonoBehaviour
	{
		public CraftResourceType ResourceType;
		public int Amount = 10;
		public int MinMinedAmount = 1;
		public int MaxMinedAmount = 3;
		public bool StepMining = true;
		public bool SelfDestroyWhenEmpty;
		public string PrefabName;

		/// <summary>
		/// The id shared with the other players; -1 until the spawner is pooled.
		/// </summary>
		public int GlobalId { get; set; } = -1;

		public bool OnDestroyState { get; private set; }

		private GameManager _gameManager;

		public void InitGM(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		/// <summary>
		/// Null when nothing is left.
		/// </summary>
		public ItemHolder MineResource(GameManager gameManager, float resourceFactor)
		{
			if (Amount <= 0 || OnDestroyState)
				return null;

			var mined = StepMining ? Mathf.RoundToInt(Random.Range(MinMinedAmount, MaxMinedAmount + 1) * resourceFactor) : Amount;
			mined = Mathf.Clamp(mined, 1, Amount);
			Amount -= mined;
			var resource = FactoryManager.ItemHolderFactory.GetItem(GetResourceKey(), mined);

			if (Amount <= 0 && SelfDestroyWhenEmpty)
			{
				if (ResourceType == CraftResourceType.Wood)
				{
					var felledTrees = PlayerPrefs.GetInt("AmountFelledTrees", 0) + 1;
					PlayerPrefs.SetInt("AmountFelledTrees", felledTrees);
					Achievements.ChangeAmountFelledTrees(felledTrees);
					gameManager.SoundManager.PlaySound("tree_fall");
				}
				if (gameManager.WorldObjectsCreator != null)
					gameManager.WorldObjectsCreator.RemoveResourceSpawner(this);
				WorldObjectsPool.RemoveResourceSpawner(GlobalId);
				if (!OnDestroyState)
					DestroyObject();
			}
			return resource;
		}

		public string GetResourceName()
		{
			return Localization.Get(FactoryManager.ItemBaseFactory.GetItem(GetResourceKey()).LocalizedName);
		}

		public string GetMiningSound()
		{
			switch (ResourceType)
			{
				case CraftResourceType.Wood:
					return "bullet_hit_wood";
				case CraftResourceType.Fiber:
					return "cut_bush";
				default:
					return "rock_impact";
			}
		}

		public void DestroyObject()
		{
			OnDestroyState = true;
			Destroy(gameObject);
		}

		/// <summary>
		/// The factory key of the item this resource gives.
		/// </summary>
		private string GetResourceKey()
		{
			switch (ResourceType)
			{
				case CraftResourceType.Sand:
					return "SandResource";
				case CraftResourceType.Clay:
					return "ClayResource";
				default:
					return ResourceType.ToString();
			}
		}
	}
}
