/*
 * Fox keeps the base wandering and fear behaviour and changes only its loot: two Meat, two Cloth
 * and one or two Jir, since integer Random.Range excludes its upper bound.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models {
	public class Fox : Animal {

		protected override void SetDeadReward(Collider colliderObj) {
			var inventory = colliderObj.gameObject.AddComponent<InventoryBox>();
			inventory.MaxSlots = 8;
			inventory.InitialItems = new Dictionary<string, int>();
			inventory.InitialItems["Meat"] = UnityEngine.Random.Range(2, 3);
			inventory.InitialItems["Cloth"] = UnityEngine.Random.Range(2, 3);
			inventory.InitialItems["Jir"] = UnityEngine.Random.Range(1, 3);
			inventory.Name = AnimalName;
			inventory.Init(this.Player.GameManager);
			inventory.Undestroyable = true;

			inventory.LockMove = true;
		}
		
	}
}
