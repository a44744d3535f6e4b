/*
 * Drives a predator with a per-frame state machine (Idle, Walk, Run, Attack) on top of Animal.
 * Each OnUpdate first adjusts FearAmount from the player's distance. When fear passes
 * AffraidFearAmount and the player is not in a house, the animal turns hostile: UpdateTargetPoint
 * aims at the player, the animal runs there, and at close range DamagePlayer runs a timed attack
 * cycle. Otherwise it alternates between a 7-second idle and walking to points the base class
 * picks. Hit raises fear and widens the engagement radius until the next frame in which the target
 * lies inside it.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using UnityEngine;
using System.Collections.Generic;

public class Predator : Animal
{
	protected override void Init()
	{
		AnimationStates = new List<string> {"Idle", "Walk", "Run", "Death", "Attack"};
		SetAnimationState("Idle");
		CurrentIdleTime = 7f;
		CurrentState = AnimalState.Idle;
		FearAmount = 0f;
		// Fear above 1 means hostile; fear rises only while below 2, so without hits it peaks just
		// over 2.
		AffraidFearAmount = 1f;
		MaxFearAmount = 2f;
		_currentDistanceToAttack = _defaultDistanceToAttack;
		// Looked up by object name; if no object named GameManager with this component exists, the
		// chained call throws.
		_gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	protected override void OnUpdate()
	{
		if (!IsDead)
		{
			UpdateSqrDistanceToPlayer();
			// 64 is 8 squared, so the player is told about this animal only within 8 units.
			if (SqrDistanceToPlayer < 8f * 8f)
			{
				Player.UpdateNearAnimal(SqrDistanceToPlayer, this);
			}
		}
		CalculateFearAmount();

		var isAffraid = FearAmount > AffraidFearAmount && !Player.InHouse;

		// When hostile the target is the player's ground point, so the 8 compared below is about
		// 2.83 units of contact range.
		_sqrDistToTarget = (TargetPoint - CurrentPoint).sqrMagnitude;
		if (isAffraid)
		{
			if (CurrentState != AnimalState.Run && _sqrDistToTarget > 8f)
			{
				UpdateTargetPoint();
				CurrentState = AnimalState.Run;
				MoveSpeed = RunSpeed;
				SetAnimationState("Run");
			}
		}
		else if (CurrentState == AnimalState.Run || CurrentState == AnimalState.Attack)
		{
			// Calming from Run or Attack returns to walking speed and a fresh 7-second idle, and
			// the next target comes from the base class.
			CurrentState = AnimalState.Idle;
			MoveSpeed = WalkSpeed;
			CurrentIdleTime = 7f;
			SetAnimationState("Idle");
			UpdateTargetPoint();
			CachedTransform.localRotation = ToRotation;
		}

		// The threshold is 400 (20 units) by default and 20000 right after a hit; it goes back to
		// the default as soon as this check passes.
		if (_sqrDistToTarget < _currentDistanceToAttack)
		{
			_currentDistanceToAttack = _defaultDistanceToAttack;
			if (isAffraid)
			{
				UpdateTargetPoint();

				// Out of contact and not mid-swing, the animal keeps closing in and resets the
				// timer so contact starts a full cycle; a swing already started goes on even if
				// the player steps back.
				if (_sqrDistToTarget > 8f && !_attackInProgress)
				{
					CalculateMovement();
					_damageTimer = DamageAnimTime;
				}
				else
				{
					DamagePlayer();
				}

				CachedTransform.localRotation = ToRotation;
			}
			else if (CurrentState == AnimalState.Walk)
			{
				// A walk ends as soon as the target is inside the threshold.
				SetAnimationState("Idle");
				CurrentState = AnimalState.Idle;
			}
			else if  (CurrentState == AnimalState.Idle)
			{
				if (CurrentIdleTime > 0f)
				{
					CurrentIdleTime -= Time.deltaTime;
				}
				else
				{
					UpdateTargetPoint();
					CurrentIdleTime = 7f;

					SetAnimationState("Walk");
					CurrentState = AnimalState.Walk;
				}
			}
		}
		else
		{
			// Beyond the threshold only Idle waits; every other state keeps moving along
			// MoveDirection.
			if (CurrentState == AnimalState.Idle)
			{
				if (CurrentIdleTime > 0f)
				{
					CurrentIdleTime -= Time.deltaTime;
				}
				else
				{
					UpdateTargetPoint();
					CurrentIdleTime = 7f;

					SetAnimationState("Walk");
					CurrentState = AnimalState.Walk;
				}
			}
			else
			{
				CalculateMovement();
			}			
		}		
	}

	/// <summary>
	/// Adds 10 fear, far above the cap of 2, so from 11 the animal stays hostile for about 10
	/// seconds of decay once the player is over 10 units away.
	/// </summary>
	public override void Hit(float damage, Vector3? hitPosition = null)
	{
		base.Hit(damage, hitPosition);
		FearAmount += 10f;
		_currentDistanceToAttack = 20000f;
	}

	#region Private methods

	/// <summary>
	/// When hostile, aims at the player's x and z on the terrain surface lowered by 0.1, and
	/// restarts the turn from the current facing.
	/// </summary>
	protected override void UpdateTargetPoint()
	{
		if (Player.Health > 0f && FearAmount > AffraidFearAmount && !Player.InHouse)
		{
			var playerPos = Player.transform.localPosition;

			TargetPoint = new Vector3(playerPos.x, 0f, playerPos.z);
			TargetPoint.y = Terrain.activeTerrain.SampleHeight(TargetPoint);
			TargetPoint.y -= 0.1f;
			FromRotation = transform.localRotation;
			MoveDirection = (TargetPoint - CurrentPoint).normalized;
			ToRotation = Quaternion.LookRotation(MoveDirection);
			RotationTime = 0f;
		}
		else
		{
			base.UpdateTargetPoint();
		}
	}

	private void CalculateFearAmount()
	{
		// Without a player the animal is moved to the origin and its fear is left unchanged.
		if (Player == null)
		{
			transform.localPosition = Vector3.zero;
			return;
		}

		// 100 is 10 squared: fear grows by one per second while a living player is within 10 units
		// and otherwise falls by one per second while above 0.
		if (Player.Health > 0f && (CachedTransform.localPosition - Player.transform.localPosition).sqrMagnitude < 100f)
		{
			if (FearAmount < MaxFearAmount)
			{
				FearAmount += Time.deltaTime;
			}
		}
		else if (FearAmount > 0f)
		{
			FearAmount -= Time.deltaTime;
		}
	}

	private void CalculateMovement()
	{
		// RotationTime is the Lerp factor, so the turn reaches ToRotation after about one second.
		if (RotationTime < 1f)
		{
			CachedTransform.localRotation = Quaternion.Lerp(FromRotation, ToRotation, RotationTime);
			RotationTime += Time.deltaTime;
		}

		CurrentPoint += MoveDirection * MoveSpeed * Time.deltaTime;
		// The vertical part of MoveDirection is overwritten each frame by terrain height plus
		// AnimalHeight.
		CurrentPoint.y = Terrain.activeTerrain.SampleHeight(CurrentPoint) + AnimalHeight;
		CachedTransform.localPosition = CurrentPoint;
	}

	protected override void SetDeadReward(Collider colliderObj)
	{
		var invBox = colliderObj.gameObject.AddComponent<InventoryBox>();
		invBox.MaxSlots = 8;
		// Upper bounds are exclusive: Meat 4 to 5, Cloth 8 to 11, Jir 6 to 13.
		invBox.InitialItems = new Dictionary<string, int>
		{
			{"Meat", Random.Range(4, 6)},
			{"Cloth", Random.Range(8, 12)},
			{"Jir", Random.Range(6, 14)}
		};
		invBox.Name = AnimalName;
		invBox.Init(Player.GameManager);
		invBox.Undestroyable = true;
		invBox.LockMove = true;
	}

	private void DamagePlayer()
	{
		UpdateTargetPoint();
		CachedTransform.localRotation = ToRotation;

		// The first call enters Attack and marks a swing as in progress.
		if (CurrentState != AnimalState.Attack)
		{
			CurrentState = AnimalState.Attack;
			SetAnimationState("Attack");
			_attackInProgress = true;
		}
		// The timer has already started counting down, so the swing counts as in progress.
		if (_damageTimer < DamageAnimTime - 0.005f)
		{
			_attackInProgress = true;
		}

		_damageTimer -= Time.deltaTime;
		// One strike per DamageAnimTime: with 1 s, damage lands 1 s after contact and every second
		// after that; it is skipped if the player has left contact range, and the swing ends
		// either way.
		if (_damageTimer <= 0)
		{		
			_damageTimer = DamageAnimTime;
			if (!string.IsNullOrEmpty(AttackSound))
			{
				_gameManager.SoundManager.PlaySound(AttackSound);
			}
			if (_sqrDistToTarget < 8f)
			{		
				Player.MakeDamage(DamagePerSec);
			}
			_attackInProgress = false;
		}
	} 
	#endregion

	public float DamagePerSec;
	public float DamageAnimTime;
	public string AttackSound;
	private float _damageTimer;
	private float _sqrDistToTarget;
	private bool _attackInProgress;
	
	private float _currentDistanceToAttack;
	private GameManager _gameManager;
	/// <summary>
	/// A squared radius: 400 is 20 units.
	/// </summary>
	private float _defaultDistanceToAttack = 20f * 20f;
}
