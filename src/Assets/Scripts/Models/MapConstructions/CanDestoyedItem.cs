/*
 * A destructible map object with hit points. A crowbar hit sets them to zero unless
 * PlayerPrefbsManager.IsTrue reports "AnotherPlayerIslands". Any other hit subtracts the item's
 * DamagePoints. At zero or below, the object drops part of its recipe as world items if HasReward
 * is set, or otherwise just destroys itself. Start stores the initial strength as the maximum.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
	public class CanDestoyedItem : MonoBehaviour, IDestructibleThing
	{
		public string ItemId;
		public float StrengthPoints;
		public bool HasReward;
		private float _maxHp;
		private GameManager _gameManager;

		private void Start()
		{
			_maxHp = StrengthPoints;
			if (HasReward)
			{
				// Looked up only when a reward is possible, because only SelfDestroy uses it.
				_gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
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

		public void Hit(ItemHolder item)
		{
			if(item.Item.Name == "Crowbar" && !PlayerPrefbsManager.IsTrue("AnotherPlayerIslands", 0))
			{
				StrengthPoints = 0f;
				if (HasReward)
				{
					SelfDestroy();
				}
				else
				{
					Clear();
				}
			}
			else {
				StrengthPoints -= item.Item.DamagePoints;
				if (StrengthPoints <= 0)
				{
					if (HasReward)
					{
						SelfDestroy();
					}
					else
					{
						Clear();
					}
				}
			}
		}

		public void SelfDestroy()
		{
			var item = FactoryManager.ItemBaseFactory.GetItem(ItemId);
			foreach (var itemRecipe in item.Recipe)
			{
				// Each ingredient drops 60% of its amount, rounded down. For example, 5 gives 3,
				// and 1 gives 0 but still spawns a drop.
				ItemHolder drop = new ItemHolder(itemRecipe.Key, Mathf.FloorToInt(itemRecipe.Value*0.6f));
				_gameManager.WorldObjectsCreator.CreateWorldItem(drop, transform.position, Vector3.zero, -1);
			}
			Destroy(gameObject);
		}

		public void Clear()
		{
			Destroy(gameObject);
		}
	}
}
