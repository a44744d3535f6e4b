/*
 * Drives a pathfinding pet (an AIPath whose speed, canMove and target it sets) through a state
 * machine tied to animator triggers. Commands go through SetState(PetCommand), which also sets the
 * free-walk and heel modes. Update then changes plain states on its own: in free walk it picks
 * random wander, eat or rest states; in heel mode it picks idle, walk or run by distance to the
 * player. A pet left sitting or lying goes back to heel after a wait. Init must run before Start,
 * because Start issues Come, which reads the player.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.Pets;
using UnityEngine;

namespace Assets.Scripts.Models.Pets
{
public class Pet : AIPath
{
    public enum PetState
    {
        Idle,
        Walk,
        Run,
        Sit,
        Stand,
        GoOutside,
        Down,
        StandUp,
        Eat,
        Creep,
        Come,
        Heel,
        Sleep,
        WakeUp,
        Rest
    }

    public Animator Animator;
    public float AnimalHeight;
    public float WalkSpeed;
    public float RunSpeed;
    public float CreepSpeed;
    public float sleepVelocity = 0.4f;
    /// <summary>
    /// Animator trigger for each state; several states share a trigger, for example Come uses "Run"
    /// and GoOutside uses "Idle".
    /// </summary>
    private Dictionary<PetState, string> _states;
    /// <summary>
    /// Stand maps to Idle, while Good maps to the Stand pose.
    /// </summary>
    private Dictionary<PetCommand, PetState> _commandStates;
    private PetState _currentState;
    private GameManager _gameManager;
    private Quaternion _toRotation;
    private float _rotationTime;
    private bool _freeWalk;
    private float _currentFreeWalkStateTime;

    private bool _heelState;
    private float _waitTime;

    public Pet()
        : base()
    {
        _states = new Dictionary<PetState, string>
                  {
                      {PetState.Idle, "Idle"},
                      {PetState.Walk, "Walk"},
                      {PetState.Run, "Run"},
                      {PetState.Sit, "ToEnjoySit"},
                      {PetState.Stand, "ToEnjoyStand"},
                      {PetState.Down, "Down"},
                      {PetState.StandUp, "StandUp"},
                      {PetState.Eat, "Eat"},
                      {PetState.Creep, "Creep"},
                      {PetState.GoOutside, "Idle"},
                      {PetState.Come, "Run"},
                      {PetState.Heel,  "Walk"},
                      {PetState.Sleep,  "Sleep"},
                      {PetState.WakeUp,  "WakeUp"},
                      {PetState.Rest,  "Rest"},
                  };

        _commandStates = new Dictionary<PetCommand, PetState>
                         {
                             {PetCommand.Sit, PetState.Sit},
                             {PetCommand.Stand, PetState.Idle},
                             {PetCommand.GoOutside, PetState.GoOutside},
                             {PetCommand.Down, PetState.Down},
                             {PetCommand.Come, PetState.Come},
                             {PetCommand.Heel, PetState.Heel},
                             {PetCommand.Die, PetState.Sleep},
                             {PetCommand.Good, PetState.Stand}
                         };
    }

    protected override void Start()
    {
        base.Start();

        SetState(PetCommand.Come);
    }

    public void Init(GameManager gameManager)
    {
        _gameManager = gameManager;
    }

	/// <summary>
	/// Leaves the free-walk and heel flags alone, so Update can move between Idle, Walk and Run
	/// while heel mode stays on. Movement is switched off first and switched back on only for
	/// moving states.
	/// </summary>
	public void SetState(PetState state)
	{
			canMove = false;
			_currentState = state;
			Animator.SetTrigger (_states [_currentState]);
			
			if (_currentState == PetState.Walk)
			{
				speed = WalkSpeed;
			}
			else if (_currentState == PetState.Run)
			{
				speed = RunSpeed;
			}
			else
				if (_currentState == PetState.Creep)
				{
					speed = CreepSpeed;
				}

			if (_currentState == PetState.Walk || _currentState == PetState.Run || _currentState == PetState.Creep)
			{
				canMove = true;
			}

			// Come and Heel head for the player's ZombieTarget at run or walk speed.
			if (_currentState == PetState.Come)
			{
				speed = RunSpeed;
				canMove = true;
				Animator.SetTrigger (_states [PetState.Run]);
				SetTarget(_gameManager.Player.ZombieTarget, 50,50);
			}
			else if (_currentState == PetState.Heel)
			{
				speed = WalkSpeed;
				canMove = true;
				Animator.SetTrigger (_states [PetState.Walk]);
				SetTarget(_gameManager.Player.ZombieTarget, 50,50);
			}
	}

    /// <summary>
    /// GoOutside turns free walk on, Heel turns heel mode on, and any other command turns both off
    /// before the state is applied.
    /// </summary>
    public void SetState(PetCommand command)
    {
		_currentState = _commandStates[command];
        _freeWalk = _currentState == PetState.GoOutside;
        _heelState = _currentState == PetState.Heel;

		SetState(_currentState);

    }

    public override void Update()
    {
        base.Update();
        if (_currentState == PetState.Walk || _currentState == PetState.Run || _currentState == PetState.Creep)
        {
            // _rotationTime serves as both the lerp factor and the elapsed time, so each frame
            // closes a growing share of the remaining angle for about one second after SetTarget
            // resets it to 0.
            if (_rotationTime < 1.0f)
            {
                transform.localRotation = Quaternion.Lerp(transform.localRotation, _toRotation, _rotationTime);
                _rotationTime += Time.deltaTime;
            }
        }

        if (_freeWalk)
        {
            // A new free state is chosen only once its timer has run out and the pet is standing
            // still; the moving states end in OnTargetReached instead.
            if (_currentFreeWalkStateTime <= 0.0f && (_currentState != PetState.Walk && _currentState!=PetState.Run && _currentState!= PetState.Creep))
            {
                SetNextFreeState();
            }
            _currentFreeWalkStateTime -= Time.deltaTime;
        }
        else if (_heelState)
        {
            var offset = target.position - transform.position;
            var sqrDistance = offset.sqrMagnitude;
            // The thresholds are squared distances: under 8 (about 2.8 units) means idle, 10 to 25
            // (about 3.2 to 5) means walk, and over 30 (about 5.5) means run. The gaps 8–10 and
            // 25–30 keep the current state.
            if (sqrDistance < 8 && _currentState!=PetState.Idle)
            {
                SetState(PetState.Idle);
            }
            else if (sqrDistance > 10 && sqrDistance < 25 && _currentState!=PetState.Walk)
            {
                SetState(PetState.Walk);
            }
            else if (sqrDistance > 30 && _currentState != PetState.Run)
            {
                SetState(PetState.Run);
            }
        }

        if (_currentState == PetState.Sit || _currentState == PetState.Down || _currentState == PetState.Sleep || _currentState == PetState.Stand)
        {
            _waitTime += Time.deltaTime;
            var playerDistance = (_gameManager.Player.ZombieTarget.position - transform.position).sqrMagnitude;
            // Example: a sitting pet with the player 10 units away (squared 100 > 60) heels after
            // 10 seconds; with the player close it heels after 20.
            if ((playerDistance > 60 && _waitTime > 10) || _waitTime > 20)
            {
                SetState(PetCommand.Heel);
            }
        }
        else
        {
            _waitTime = 0.0f;
        }
    }

    /// <summary>
    /// Integer Random.Range excludes its maximum, so the timer is 5–9 seconds and the choice is
    /// 0–4; Rest overrides the timer with 10–19. Walk, Run and Creep get random targets up to 30,
    /// 50 and 15 units away on each axis.
    /// </summary>
    public void SetNextFreeState()
    {
        _currentFreeWalkStateTime = Random.Range(5, 10);
        var freeState = Random.Range(0, 5);
        switch (freeState)
        {
            case 0:
                SetState(PetState.Walk);
                SetTarget(null, 30, 30);
                break;
            case 1:
                SetState(PetState.Run);
                SetTarget(null, 50, 50);
                break;
            case 2:
                SetState(PetState.Creep);
                SetTarget(null, 15, 15);
                break;
            case 3:
                SetState(PetState.Eat);
                break;
            case 4:
                _currentFreeWalkStateTime = Random.Range(10, 20);
                SetState(PetState.Rest);
                break;
            }
        
    }

    public override void OnTargetReached()
    {
        // In heel mode the target stays on the player and Update handles distance, so arriving
        // changes nothing.
        if (_heelState)
        {
            return;
        }
        // The target is cleared before the next state is chosen, so a wander target set by
        // SetNextFreeState is kept.
        target = null;
        if (_freeWalk)
        {
            SetNextFreeState();
        }
        else
        {
			SetState (PetState.Idle);
        }
    }

	/// <summary>
	/// Picks the destination, aims _toRotation at it for the turn in Update, and moves the shared
	/// PetTargetPoint there. When a transform is given, that transform itself becomes the target
	/// rather than the marker.
	/// </summary>
	protected void SetTarget(Transform targeTransform=null, float x=50, float z=50)
    {
		var targetPosition = targeTransform != null?targeTransform.position:GetTargetPoint (x, z);

		var direction = (targetPosition - transform.position).normalized;
		_toRotation = Quaternion.LookRotation (direction);
		
        _rotationTime = 0.0f;
        _gameManager.Player.PetsManager.PetTargetPoint.position = targetPosition;
		 
        target = targeTransform != null? targeTransform:_gameManager.Player.PetsManager.PetTargetPoint; 
    }

    private Vector3 GetTargetPoint(float x=50, float z=50)
    {
        // The random offset lies between -x and x and between -z and z; the point is then dropped
        // onto the active terrain and lowered by 0.1.
        var point = transform.localPosition + new Vector3(Random.Range(x, -x), 0, Random.Range(z, -z));
        point.y = Terrain.activeTerrain.SampleHeight(point); point.y = point.y - 0.1f;
        return point;
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

}
}
