/*
 * Penned animal that wanders only inside the farm interactive's habitat zone on a plain timer,
 * ignoring fear and the player. On death it drops a bigger meat box and removes its item from the
 * farm.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.Models.Animals {
	public class Pig : Animal {
		
		public FarmInteractive Interactive;
		public ItemHolder ItemModel;
		
		/// <summary>
		/// Uses the same target rule as the base class, with the interactive's HabibatZone as the
		/// box.
		/// </summary>
		protected override void UpdateTargetPoint() {
			var habitatTransform = Interactive.HabibatZone;
			var habititatPosition = habitatTransform.position;

			TargetPoint = habititatPosition + new Vector3(
				Random.Range(habitatTransform.localScale.x / 2, -habitatTransform.localScale.x / 2),
				0,
				Random.Range(habitatTransform.localScale.z / 2, -habitatTransform.localScale.z / 2));

			TargetPoint.y = Terrain.activeTerrain.SampleHeight(TargetPoint);
			TargetPoint.y -= 0.1f;

			FromRotation = transform.localRotation;
			MoveDirection = (TargetPoint - CurrentPoint).normalized;
			ToRotation = Quaternion.LookRotation(MoveDirection);
			RotationTime = 0;
		}
		
		
		/// <summary>
		/// Replaces the base loop entirely. Walk lasts 3 seconds and Idle a random 5 to 10 seconds,
		/// and movement stops when the timer ends rather than on reaching the target; the first
		/// idle uses Init's 7 seconds.
		/// </summary>
		protected override void OnUpdate() {
			if (CurrentIdleTime <= 0) {
				switch (CurrentState) {
					case AnimalState.Idle:
						CurrentState = AnimalState.Walk;
						CurrentIdleTime = 3;
						UpdateTargetPoint();
						SetAnimationState("Walk");
						break;
					case AnimalState.Walk:
						CurrentState = AnimalState.Idle;
						CurrentIdleTime = Random.Range(5f, 10f);
						SetAnimationState("Idle");
						break;
				}
			}

			if (CurrentState == AnimalState.Walk) {
				CalculateMovement();
			}
			
			if (CurrentIdleTime > 0) {
				CurrentIdleTime -= Time.deltaTime;
			}
		}
		
		protected override void SetDeadReward(Collider colliderObj) {
			var inventory = colliderObj.gameObject.AddComponent<InventoryBox>();
			inventory.MaxSlots = 8;
			inventory.InitialItems = new Dictionary<string, int>();
			// Integer Range excludes its top value: 10 to 15 Meat, 3 to 6 Cloth and 3 to 6 Jir.
			inventory.InitialItems["Meat"] = UnityEngine.Random.Range(10, 16);
			inventory.InitialItems["Cloth"] = UnityEngine.Random.Range(3, 7);
			inventory.InitialItems["Jir"] = UnityEngine.Random.Range(3, 7);
			inventory.Name = AnimalName;
			inventory.Init(this.Player.GameManager);
			inventory.Undestroyable = true;
			inventory.LockMove = true;
			
			Interactive.RemoveAnimal(ItemModel);

		}

		
	}
}
