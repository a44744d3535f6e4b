/*
 * Runs a wandering animal every frame. Start caches the transform and calls the virtual Init;
 * then, while the animal is alive, Update plays idle sounds and calls the virtual OnUpdate. Fear
 * rises while the player is within 10 units, and above a threshold the animal runs; otherwise it
 * alternates between idling and walking to random habitat points. Hit lowers Health, and at zero
 * OnDeath turns a collider into a loot box through SetDeadReward and counts achievements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Models;



public class Animal : MonoBehaviour {

	#region Public properties

	public PlayerViewController Player;
	public AnimalHabitatController Habitat;
	public string AnimalName;
	public float WalkSpeed;
	public float RunSpeed;
	public float AnimalHeight;

	public float Health;
	
	public AudioSource AudioSoure;
	public string DeadSound;

	public Vector2 IdleSoundDelayRange = new Vector2(10, 20);
	public string IdleSound;

	public Animator AnimatorContr;
	public GameObject BloodSplatPrefab;

	#endregion

	#region Protected and private properties

	protected AnimalState CurrentState;

	/// <summary>
	/// Every trigger named here is reset before a new one is set, so any trigger a subclass uses
	/// must be listed here or it can stay pending.
	/// </summary>
	protected List<string> AnimationStates = new List<string>();

	/// <summary>
	/// Fear rises by one per second near the player up to MaxFearAmount and jumps by 4 on each hit.
	/// Above AffraidFearAmount the animal runs.
	/// </summary>
	protected float FearAmount;
	protected float AffraidFearAmount;
	protected float MaxFearAmount;

	protected Transform CachedTransform;

	protected Vector3 TargetPoint;
	protected Vector3 CurrentPoint;
	protected Vector3 MoveDirection;


	protected Quaternion FromRotation;
	protected Quaternion ToRotation;

	protected float MoveSpeed;
	protected float RotationTime;
	protected float CurrentIdleTime;

	protected float IdleSoundDelay;

	public float SqrDistanceToPlayer { get; protected set; }
	public bool IsDead { get; protected set; }

	#endregion

	#region Start and Update

	// Use this for initialization
	private void Start () {
		CachedTransform = transform;
		CurrentPoint = CachedTransform.localPosition;
		TargetPoint = CurrentPoint;
		MoveSpeed = WalkSpeed;

		if (AnimatorContr == null) {
			AnimatorContr = GetComponent<Animator>();
		}

		// 1000 is about 31.6 units, outside the 10-unit near range, until the first update
		// measures the real distance.
		SqrDistanceToPlayer = 1000f;
		Init();
	}

	protected virtual void Init() {
		// Example: with the player close, fear grows by 1 per second, passes 1 after about a
		// second and the animal runs; growth stops once fear reaches 2.
		AnimationStates = new List<string>{"Idle", "Walk", "Run", "Death"};
		SetAnimationState("Idle");
		CurrentIdleTime = 7;
		CurrentState = AnimalState.Idle;

		FearAmount = 0;
		AffraidFearAmount = 1;
		MaxFearAmount = 2;

		IdleSoundDelay = Random.Range(IdleSoundDelayRange.x, IdleSoundDelayRange.y);
	}
	
	// Update is called once per frame
	private void Update () {
		if (!IsDead) {
			PlayIdleSound();
			OnUpdate();
		}
	}

	#endregion

	#region Public methods

	/// <summary>
	/// The blood splat is spawned even on a dead animal when damage exceeds 5, but health, death
	/// and fear change only while alive. Example: Health 10 hit for 12 drops to -2, so the Death
	/// trigger fires and OnDeath runs once.
	/// </summary>
	public virtual void Hit(float damage, Vector3? hitPosition = null) {
		// play blood splat
		if (BloodSplatPrefab != null && damage > 5) {
			StartCoroutine(BloodSplat(hitPosition));
		}
		
		if (IsDead) {
			return;
		}
		
		Health -= damage;
		if (Health <= 0) {
			IsDead = true;
			SetAnimationState("Death");
			OnDeath();
		}
		FearAmount += 4;
	}

	private IEnumerator BloodSplat(Vector3? hitPosition) {
		var splat = Instantiate(BloodSplatPrefab);
		splat.transform.position = hitPosition == null ? transform.position : hitPosition.Value;

		yield return new WaitForSeconds(0.5f);
		Destroy(splat);

	}

	#endregion

	#region Not public methods

	protected void OnDeath() {
		// The loot box goes on the first collider found on this object or its children; with no
		// collider, no loot is created.
		var colliderObj = GetComponentInChildren<Collider>();
		if (colliderObj != null) {
			SetDeadReward(colliderObj);
		}
		if (!string.IsNullOrEmpty(DeadSound)) {
			Player.GameManager.SoundManager.PlaySound(DeadSound, AudioSoure);
		}

		if (AnimalName == "Deer") {
			Achievements.IncrementBeginnerHunter(1);
		} else if (AnimalName == "Boar") {
			Achievements.IncrementHunter(1);
		} else if (AnimalName == "Bear") {
			Achievements.IncrementProfessionalHunter(1);
		} else if (AnimalName == "Rabbit") {
			Achievements.IncrementRabbitLower(1);
		} else if (AnimalName.Contains("Zombie")) {
			Achievements.IncrementZombieKiller(1);
			int amountKilledZombies = PlayerPrefs.GetInt("AmountKilledZombies", 0) + 1;
			PlayerPrefs.SetInt("AmountKilledZombies", amountKilledZombies);
			Assets.Scripts.Models.Achievements.ChangeAmountKilledZombies(PlayerPrefs.GetInt("AmountKilledZombies", 0));
		}

	}

	/// <summary>
	/// Unity's integer Random.Range excludes its upper bound, so this gives 2 Meat, 3 to 6 Cloth
	/// and 4 to 9 Jir in a locked, undestroyable eight-slot box.
	/// </summary>
	protected virtual void SetDeadReward(Collider colliderObj) {
		var inventory = colliderObj.gameObject.AddComponent<InventoryBox>();
		inventory.MaxSlots = 8;
		inventory.InitialItems = new Dictionary<string, int>();
		inventory.InitialItems["Meat"] = UnityEngine.Random.Range(2, 3);
		inventory.InitialItems["Cloth"] = UnityEngine.Random.Range(3, 7);
		inventory.InitialItems["Jir"] = UnityEngine.Random.Range(4, 10);
		inventory.Name = AnimalName;
		inventory.Init(this.Player.GameManager);
		inventory.Undestroyable = true;

		inventory.LockMove = true;
	}

	protected void UpdateSqrDistanceToPlayer() {
		SqrDistanceToPlayer = (CachedTransform.localPosition - Player.transform.localPosition).sqrMagnitude;
	}

	protected virtual void OnUpdate() {
		if (IsDead) { return; }
		UpdateSqrDistanceToPlayer();
        // Distances are squared, so 100 means 10 units. Within that range the animal reports
        // itself to the player and fear rises; farther away, fear decays by one per second.
        if (SqrDistanceToPlayer < 100) {
			Player.UpdateNearAnimal(SqrDistanceToPlayer, this);
		    if (FearAmount < MaxFearAmount) {
		        FearAmount += Time.deltaTime;
		    }
        } else if (FearAmount > 0) {
            FearAmount -= Time.deltaTime;
        }

	    // The state checks keep the Run and Idle triggers from being set again every frame.
	    // Calming down restores walk speed and a 7-second wait.
	    if (FearAmount > AffraidFearAmount) {
	        if (CurrentState != AnimalState.Run) {
	            CurrentState = AnimalState.Run;
	            MoveSpeed = RunSpeed;
	            SetAnimationState("Run");
	        }
	    } else {
            if (CurrentState == AnimalState.Run) {
                CurrentState = AnimalState.Idle;
                MoveSpeed = WalkSpeed;
                CurrentIdleTime = 7;
                SetAnimationState("Idle");
            }
	    }
        
        
		// Arrived means within 10 units of the target. A runner picks a new target at once and
		// keeps fleeing, a walker stops into Idle, and an idler counts down before walking off.
		if ((TargetPoint - CurrentPoint).sqrMagnitude < 100) {
            if (CurrentState == AnimalState.Run) {
                UpdateTargetPoint();
                CurrentIdleTime = 0;
                SetAnimationState("Run");
            } else if (CurrentState == AnimalState.Walk) {
                SetAnimationState("Idle");
                CurrentState = AnimalState.Idle;
            } else if (CurrentState == AnimalState.Idle) {
                if (CurrentIdleTime > 0) {
                    CurrentIdleTime -= Time.deltaTime;
                } else {
                    UpdateTargetPoint();
                    CurrentIdleTime = 7;
                    SetAnimationState("Walk");
                    CurrentState = AnimalState.Walk;
                }
            }
                
            
		} else {
            // Far from the target, an idle animal only counts down and does not move; Walk and Run
            // move every frame.
            if (CurrentState == AnimalState.Idle) {
                if (CurrentIdleTime > 0) {
                    CurrentIdleTime -= Time.deltaTime;
                } else {
                    UpdateTargetPoint();
                    CurrentIdleTime = 7;
                    MoveSpeed = WalkSpeed;
                    SetAnimationState("Walk");
                    CurrentState = AnimalState.Walk;
                }
                return;
            }
            CalculateMovement();
        }
	}

	/// <summary>
	/// The delay counts down only while the animal is idle and has both a sound and an audio
	/// source. At zero it plays the sound and draws a new delay, 10 to 20 seconds by default.
	/// </summary>
	protected void PlayIdleSound() {
		if (string.IsNullOrEmpty(IdleSound) || CurrentState != AnimalState.Idle || AudioSoure == null) {
			return;
		}
		if (IdleSoundDelay <= 0) {
			IdleSoundDelay = Random.Range(IdleSoundDelayRange.x, IdleSoundDelayRange.y);
			Player.GameManager.SoundManager.PlaySound(IdleSound, AudioSoure);

		}

		IdleSoundDelay -= Time.deltaTime;

	}

	/// <summary>
	/// The turn toward a new target blends over its first second, while the position advances along
	/// the fixed direction. Height is replaced by the terrain height plus AnimalHeight. Example:
	/// RunSpeed 6 at 0.02 s per frame moves 0.12 units.
	/// </summary>
	protected void CalculateMovement() {
        
		if (RotationTime < 1f) {
			CachedTransform.localRotation = Quaternion.Lerp(FromRotation, ToRotation, RotationTime);
			RotationTime += Time.deltaTime;
		}
		CurrentPoint += MoveDirection * MoveSpeed * Time.deltaTime;
        CurrentPoint.y = Terrain.activeTerrain.SampleHeight(CurrentPoint) + AnimalHeight;

		CachedTransform.localPosition = CurrentPoint;
	}

	protected virtual void UpdateTargetPoint() {
		var habitatTransform = Habitat.transform;

		// Offsets span half the habitat's localScale each way on x and z, so a scale x of 20 gives
		// -10 to 10 around its position.
		TargetPoint = habitatTransform.position + new Vector3(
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

	protected void SetAnimationState(string animState) {
        foreach (var animation in AnimationStates) {
            AnimatorContr.ResetTrigger(animation);
		}
        AnimatorContr.SetTrigger(animState);
	}

	#endregion

}
