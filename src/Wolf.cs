/*
 * A wolf that runs the same fear-driven Animal state machine as the Predator class. Fear grows
 * near the player and makes it hostile; it then runs at the player and attacks on a DamageAnimTime
 * cycle, and otherwise idles for 7 seconds and walks between points the base class picks. Unlike
 * Predator, hostility ignores whether the player is inside a house. When a walk ends while the
 * world controller's cycle time is above 2400 or below 100, it may howl. Its corpse becomes a
 * locked loot box.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using UnityEngine;
using System.Collections.Generic;

public class Wolf : Animal
{
	protected override void Init()
	{
		// Howl is the extra state used when a walk ends.
		AnimationStates = new List<string> { "Idle", "Walk", "Run", "Death", "Attack", "Howl" };
		SetAnimationState("Idle");
		CurrentIdleTime = 7f;
		CurrentState = AnimalState.Idle;
		FearAmount = 0f;
		AffraidFearAmount = 1f;
		MaxFearAmount = 2f;
		_currentDistanceToAttack = _defaultDistanceToAttack;
		// Found by object name; OnUpdate reaches the world cycle time and the SoundManager through
		// it.
		_gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	protected override void OnUpdate()
	{
		if (!IsDead)
		{
			UpdateSqrDistanceToPlayer();
			// Report to the player only within 8 units (64 squared).
			if (SqrDistanceToPlayer < 8f * 8f)
			{
				Player.UpdateNearAnimal(SqrDistanceToPlayer, this);
			}
		}
		CalculateFearAmount();

		// Fear alone decides hostility; a player inside a house is not shielded.
		var isAffraid = FearAmount > AffraidFearAmount;

		// Squared distance; the 8 compared below is about 2.83 units.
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
			// Losing hostility returns the wolf to an idle wait at walking speed, and the base
			// class picks the next point.
			CurrentState = AnimalState.Idle;
			MoveSpeed = WalkSpeed;
			CurrentIdleTime = 7f;
			SetAnimationState("Idle");
			UpdateTargetPoint();
			CachedTransform.localRotation = ToRotation;
		}

		// Default threshold is 400 (20 units); a hit raises it to 20000 until a frame passes this
		// check.
		if (_sqrDistToTarget < _currentDistanceToAttack)
		{
			_currentDistanceToAttack = _defaultDistanceToAttack;
			if (isAffraid)
			{
				UpdateTargetPoint();

				// The wolf chases while farther than contact range with no swing running,
				// resetting the timer; otherwise DamagePlayer advances the swing.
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
				// The walk ends here; the howl roll happens only if a world controller exists and
				// its cycle time is above 2400 or below 100.
				if (_gameManager.Player.MainHud.WorldController != null && (_gameManager.Player.MainHud.WorldController._currentCycleTime > 2400f || _gameManager.Player.MainHud.WorldController._currentCycleTime < 100f))
				{
					// The range is 0 to 99, so values below 40 give a 40 percent chance to play
					// the howl on AudioSoure, and inside that branch rand is below 50, so the Howl
					// animation is set.
					var rand = Random.Range(0, 100);					

					if (rand < 40)
					{
						_gameManager.SoundManager.PlaySound(_howlSound, AudioSoure);
						SetAnimationState(rand >= 50 ? "Idle" : "Howl");
					}
					else
					{
						SetAnimationState("Idle");
					}
				}
				else
				{
					SetAnimationState("Idle");
				}
				
				// The wolf is left in Idle with the 7 seconds set when the walk began, since
				// walking does not count it down.
				CurrentState = AnimalState.Idle;
			}
			else if (CurrentState == AnimalState.Idle)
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
			// Outside the threshold an idle wolf keeps counting down, and any other state moves
			// toward its target.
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
	/// A hit adds 10 fear, so from 11 the wolf needs about 10 seconds of decay to calm; the widened
	/// threshold lets it react on the next frame even from far away.
	/// </summary>
	public override void Hit(float damage, Vector3? hitPosition = null)
	{
		base.Hit(damage, hitPosition);
		FearAmount += 10f;
		_currentDistanceToAttack = 20000f;
	}

	#region Private methods

	/// <summary>
	/// The hostile target is the player's ground point, 0.1 below the terrain surface, and the
	/// rotation restarts from the current facing.
	/// </summary>
	protected override void UpdateTargetPoint()
	{
		if (Player.Health > 0f && FearAmount > AffraidFearAmount)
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
		// With no player the wolf is moved to the origin and its fear is left unchanged.
		if (Player == null)
		{
			transform.localPosition = Vector3.zero;
			return;
		}

		// Fear changes by one per second, so from 0 a living player within 10 units makes the wolf
		// hostile after just over 1 second.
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
		// The turn is a Lerp driven by RotationTime and reaches ToRotation after about one second.
		if (RotationTime < 1f)
		{
			CachedTransform.localRotation = Quaternion.Lerp(FromRotation, ToRotation, RotationTime);
			RotationTime += Time.deltaTime;
		}

		// Each step is MoveSpeed times the frame time, with the height snapped to terrain plus
		// AnimalHeight.
		CurrentPoint += MoveDirection * MoveSpeed * Time.deltaTime;
		CurrentPoint.y = Terrain.activeTerrain.SampleHeight(CurrentPoint) + AnimalHeight;
		CachedTransform.localPosition = CurrentPoint;
	}

	protected override void SetDeadReward(Collider colliderObj)
	{
		var invBox = colliderObj.gameObject.AddComponent<InventoryBox>();
		invBox.MaxSlots = 8;
		// Integer ranges exclude the top: Meat 4 or 5, Cloth 10 or 11, Jir 6 to 13.
		invBox.InitialItems = new Dictionary<string, int>
		{
			{"Meat", Random.Range(4, 6)},
			{"Cloth", Random.Range(10, 12)},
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

		if (CurrentState != AnimalState.Attack)
		{
			CurrentState = AnimalState.Attack;
			SetAnimationState("Attack");
			_attackInProgress = true;
		}
		// Once the timer has moved off its start value, the swing stays in progress until the
		// damage resolves.
		if (_damageTimer < DamageAnimTime - 0.005f)
		{
			_attackInProgress = true;
		}

		_damageTimer -= Time.deltaTime;
		// When the timer runs out the sound replays, damage applies only if the player is still
		// within contact range, and a new swing starts.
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
	/// A squared radius: 20 units.
	/// </summary>
	private float _defaultDistanceToAttack = 20f * 20f;

	private string _howlSound = "wolf_howling";
}
