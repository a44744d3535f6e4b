using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models
{
	/// <summary>
	/// An item lying in the world: what it is and how many. It tells the player every frame how
	/// far it is, so that the player can pick up the nearest one.
	/// </summary>
	public class WorldItem : MonoBehaviour
	{
		public string ItemType;
		public int Amount = 1;
		public string LocalizationName;
		public int CurrentDurability = -1;

		/// <summary>
		/// The id shared with the other players; -1 until the item is pooled.
		/// </summary>
		public int GlobalId { get; set; } = -1;

		public float SqrDistToPlayer { get; private set; }

		protected GameManager _gameManager;


		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		private void Start()
		{
			// Items laid in the scene are not created through Init.
			if (_gameManager == null)
			{
				var gameManagerObject = GameObject.FindWithTag("GameManager");
				if (gameManagerObject != null)
					_gameManager = gameManagerObject.GetComponent<GameManager>();
			}
		}

		private void Update()
		{
			if (_gameManager == null || _gameManager.Player == null)
				return;
			SqrDistToPlayer = (_gameManager.Player.transform.position - transform.position).sqrMagnitude;
			_gameManager.Player.UpdateNearWorldItem(SqrDistToPlayer, this);
		}

		/// <summary>
		/// The stack this item gives. The item stays in the world until it is removed.
		/// </summary>
		public ItemHolder Get()
		{
			return FactoryManager.ItemHolderFactory.GetItem(ItemType, Amount, CurrentDurability);
		}

		public void DestroyItem()
		{
			Destroy(gameObject);
		}
	}
}
