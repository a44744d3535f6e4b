/*
 * Chicken drops a box with one Meat and one Cloth, because integer Random.Range excludes its upper
 * bound; unlike the other animals here, it leaves LockMove unset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models {
	
	public class Chicken : Animal {


		protected override void SetDeadReward(Collider colliderObj) {
			var inventory = colliderObj.gameObject.AddComponent<InventoryBox>();
			inventory.MaxSlots = 8;
			inventory.InitialItems = new Dictionary<string, int>();
			inventory.InitialItems["Meat"] = UnityEngine.Random.Range(1, 2);
			inventory.InitialItems["Cloth"] = UnityEngine.Random.Range(1, 2);
			inventory.Name = AnimalName;
			inventory.Init(this.Player.GameManager);
			inventory.Undestroyable = true;

		}
		
	}
}
