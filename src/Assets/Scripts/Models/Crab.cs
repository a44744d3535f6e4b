/*
 * Crab overrides only its loot: a locked, undestroyable eight-slot box holding one Meat, because
 * integer Random.Range never returns its upper bound.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models {
	public class Crab : Animal {

		protected override void SetDeadReward(Collider colliderObj) {
			var inventory = colliderObj.gameObject.AddComponent<InventoryBox>();
			inventory.MaxSlots = 8;
			inventory.InitialItems = new Dictionary<string, int>();
			inventory.InitialItems["Meat"] = UnityEngine.Random.Range(1, 2);
			inventory.Name = AnimalName;
			inventory.Init(this.Player.GameManager);
			inventory.Undestroyable = true;
			inventory.LockMove = true;

		}
		
	}
}
