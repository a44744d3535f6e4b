/*
 * A rabbit whose dead body becomes a locked, indestructible loot box with eight slots.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Models {
	public class Rabbit : Animal
	{
		protected override void SetDeadReward(Collider colliderObj)
		{
			var invBox = colliderObj.gameObject.AddComponent<InventoryBox>();
			invBox.MaxSlots = 8;
			// Integer Random.Range excludes its upper bound, so Meat is always 1, Cloth 1 or 2,
			// and Jir 3 to 5.
			invBox.InitialItems = new Dictionary<string, int>
		{
			{"Meat", Random.Range(1, 2)},
			{"Cloth", Random.Range(1, 3)},
			{"Jir", Random.Range(3, 6)}
		};
			invBox.Name = AnimalName;
			invBox.Init(Player.GameManager);
			invBox.Undestroyable = true;
			invBox.LockMove = true;
		}
	}
}
