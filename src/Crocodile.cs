/*
 * Turns fear into aggression. Once fear passes the threshold, the crocodile targets the player's
 * position, chases at run speed and, within about 2.8 units, attacks, damaging the player once per
 * DamageAnimTime. Fear grows while a living player is within 10 units and jumps on each hit, which
 * also widens the engagement radius. Calm crocodiles wander like the base animal. OnUpdate,
 * UpdateTargetPoint and DamagePlayer share the damage timer, the attack flag and the per-frame
 * target distance.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using UnityEngine;

public class Crocodile : Animal {

    /// <summary>
    /// Damage applied once per completed strike, that is, once per DamageAnimTime cycle.
    /// </summary>
    public float DamagePerSec;
    public string AttackSound;
    public float DamageAnimTime;

    private float _damageTimer;

    private float _sqrDistToTarget;
    /// <summary>
    /// Keeps the crocodile striking instead of approaching until the current strike cycle ends.
    /// </summary>
    private bool _attackInProgress;
    /// <summary>
    /// Squared radius within which the chase and wander logic runs: 400 is 20 units. Hit raises it
    /// to 20000, about 141 units, until the next frame that is in range.
    /// </summary>
    private float _currentDistanceToAttack;

    private float _defaultDistanceToAttack = 400f;

    private GameManager _gameManager;
    
    protected override void Init() {
        AnimationStates = new List<string> {"Idle", "Walk", "Run", "Death", "Attack", "Swim"};
        SetAnimationState("Idle");
        CurrentIdleTime = 7;
        CurrentState = AnimalState.Idle;

        FearAmount = 0;
        AffraidFearAmount = 1;
        MaxFearAmount = 2;

        _currentDistanceToAttack = _defaultDistanceToAttack;

        _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

    }

    protected override void OnUpdate() {
        
        if (!IsDead) {
            UpdateSqrDistanceToPlayer();
            // Reports itself to the player within 8 units (64 squared).
            if (SqrDistanceToPlayer < 64f) {
                Player.UpdateNearAnimal(SqrDistanceToPlayer, this);
            }
        }
        
        CalculateFearAmount();

        var isAffraid = FearAmount > AffraidFearAmount;

        // The squared distance to the target point, which is the player while chasing.
        _sqrDistToTarget = (TargetPoint - CurrentPoint).sqrMagnitude;
        
        if (isAffraid) {
            // Starts running only when more than about 2.8 units (8 squared) from the target,
            // retargeting on the player first.
            if (CurrentState != AnimalState.Run && _sqrDistToTarget > 8f) {
                UpdateTargetPoint();
                CurrentState = AnimalState.Run;
                MoveSpeed = RunSpeed;
                SetAnimationState("Run");
            }
        } else {
            // Once fear drops below the threshold, it stops chasing or attacking, idles for 7
            // seconds and snaps to face a new habitat target.
            if (CurrentState == AnimalState.Run || CurrentState == AnimalState.Attack) {
                CurrentState = AnimalState.Idle;
                MoveSpeed = WalkSpeed;
                CurrentIdleTime = 7;
                SetAnimationState("Idle");
                UpdateTargetPoint();
                CachedTransform.localRotation = ToRotation;
            }
        }
        
        if (_sqrDistToTarget < _currentDistanceToAttack) {
            _currentDistanceToAttack = _defaultDistanceToAttack;
            // While afraid, it retargets the player every frame. It closes in while farther than
            // about 2.8 units and no strike is running, holding the damage timer full so the first
            // strike takes a whole DamageAnimTime; otherwise it strikes.
            if (isAffraid) {
                UpdateTargetPoint();
            
                if (_sqrDistToTarget > 8f && !_attackInProgress) {
                    CalculateMovement();
                    _damageTimer = DamageAnimTime;
                } else {
                    DamagePlayer();
                }
                CachedTransform.localRotation = ToRotation;
            } else {
                if (CurrentState == AnimalState.Walk) {
                    int roll;
                    // The night roll only happens at the start or end of the world cycle.
                    if (_gameManager.Player.MainHud.WorldController != null &&
                        (_gameManager.Player.MainHud.WorldController._currentCycleTime > 2400f ||
                         _gameManager.Player.MainHud.WorldController._currentCycleTime < 100f)
                        ) {
                        roll = Random.Range(0, 100);
                        if (roll < 40) {
                            // roll is always below 40 here, so this always picks "Swim".
                            SetAnimationState(roll >= 50 ? "Idle" : "Swim");
                        } else {
                            SetAnimationState("Idle");
                        }
                    } else {
                        SetAnimationState("Idle");
                    }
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
            }    
        } else {
            // Beyond the radius, an idle crocodile only counts down. Any other state keeps moving
            // along the last direction set, including a chase started earlier.
            if (CurrentState == AnimalState.Idle) {
                if (CurrentIdleTime > 0) {
                    CurrentIdleTime -= Time.deltaTime;
                } else {
                    UpdateTargetPoint();
                    CurrentIdleTime = 7;
                    SetAnimationState("Walk");
                    CurrentState = AnimalState.Walk;
                }
                return;
            }
            CalculateMovement();
        }
    }

    public override void Hit(float damage, Vector3? hitPosition = null) {
        base.Hit(damage, hitPosition);
        // Together with the base +4, a hit on a living crocodile adds 14 fear. From 0, it takes
        // about 13 seconds of decay, with the player beyond 10 units, to fall below 1.
        FearAmount += 10f;
        _currentDistanceToAttack = 20000f;
    }

    protected override void UpdateTargetPoint() {
        // Chasing aims at the player's x and z on the terrain surface, and only while the player
        // is alive; otherwise it picks a random habitat point.
        if (Player.Health > 0 && FearAmount > AffraidFearAmount) {
            var playerPos = Player.transform.localPosition;
            TargetPoint = new Vector3(playerPos.x, 0, playerPos.z);
            TargetPoint.y = Terrain.activeTerrain.SampleHeight(TargetPoint);
            TargetPoint.y -= 0.1f;

            FromRotation = transform.localRotation;
            MoveDirection = (TargetPoint - CurrentPoint).normalized;
            ToRotation = Quaternion.LookRotation(MoveDirection);
            RotationTime = 0;
        } else {
            base.UpdateTargetPoint();
        }

    }

    private void CalculateFearAmount() {
        // Without a player, the crocodile is moved to the origin and its fear is left unchanged.
        if (Player == null) {
            transform.localPosition = Vector3.zero;
            return;
        }
        if (Player.Health > 0 && (CachedTransform.localPosition - Player.transform.localPosition).sqrMagnitude < 100) {
            if (FearAmount < MaxFearAmount) {
                FearAmount += Time.deltaTime;
            }
        } else if (FearAmount > 0) {
            FearAmount -= Time.deltaTime;
        }
    }

    private void CalculateMovement() {
        if (RotationTime < 1f) {
            CachedTransform.localRotation = Quaternion.Lerp(FromRotation, ToRotation, RotationTime);
            RotationTime += Time.deltaTime;
        }
        CurrentPoint += MoveDirection * MoveSpeed * Time.deltaTime;
        CurrentPoint.y = Terrain.activeTerrain.SampleHeight(CurrentPoint) + AnimalHeight;

        CachedTransform.localPosition = CurrentPoint;
    }
    
    protected override void SetDeadReward(Collider colliderObj) {
        var inventory = colliderObj.gameObject.AddComponent<InventoryBox>();
        inventory.MaxSlots = 8;
        inventory.InitialItems = new Dictionary<string, int>();
        // Integer Range excludes its top value: 4 to 5 Meat, 10 to 11 Cloth and 6 to 13 Jir.
        inventory.InitialItems["Meat"] = UnityEngine.Random.Range(4, 6);
        inventory.InitialItems["Cloth"] = UnityEngine.Random.Range(10, 12);
        inventory.InitialItems["Jir"] = UnityEngine.Random.Range(6, 14);
        inventory.Name = AnimalName;
        inventory.Init(this.Player.GameManager);
        inventory.Undestroyable = true;

        inventory.LockMove = true;
    }


    /// <summary>
    /// Each call faces the player, and the Attack trigger is set once on entering the state.
    /// Example: a DamageAnimTime of 1.2 gives about 1.2 seconds of frames before one MakeDamage,
    /// which lands only if the player is still within about 2.8 units.
    /// </summary>
    private void DamagePlayer() {
        UpdateTargetPoint();
        CachedTransform.localRotation = ToRotation;

        if (CurrentState != AnimalState.Attack) {
            CurrentState = AnimalState.Attack;
            SetAnimationState("Attack");
            _attackInProgress = true;
        }
        // Once the timer has run just below full, the flag is set again every frame, so the strike
        // finishes even if the player moves away.
        if (_damageTimer < DamageAnimTime - 0.005f) {
            _attackInProgress = true;
        }
        
        _damageTimer -= Time.deltaTime;
        if (_damageTimer <= 0) {
            _damageTimer = DamageAnimTime;
            if (!string.IsNullOrEmpty(AttackSound)) {
                _gameManager.SoundManager.PlaySound(AttackSound);
            }
            
            if (_sqrDistToTarget < 8f) {   
                Player.MakeDamage(DamagePerSec);
            }
            _attackInProgress = false;
        }
    }
    
}
