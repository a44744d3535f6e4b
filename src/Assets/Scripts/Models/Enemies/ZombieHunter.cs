/*
 * Adds a bite check to the base Hunter movement each frame: while its target is the player's
 * ZombieTarget within AttackDistance it holds Attack and bites every AttackInterval seconds,
 * otherwise it shows Idle or Walk. The player, GameManager and ZombieHuntersController are found
 * once in Start by tag or type. Hits lower Health until Die locks it in Dead, after which Update,
 * Hit and tripwires do nothing; reaching the controller's HomeTarget reports through InHomeAction
 * and removes it.
 */
using System;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models.Enemies
{
	/// <summary>
	/// A zombie that hunts the player at night. It walks to the target its controller gives it,
	/// bites the player when close enough, waits at a decoy point, and leaves the world when it
	/// is back home.
	/// </summary>
	public class ZombieHunter : Hunter
	{
		public float Health = 100f;
		public float Damage = 10f;
		public float AttackDistance = 2f;
		public float AttackInterval = 1.5f;
		public Animator AnimatorContr;

		public AnimalState CurrentState { get; private set; }

		public Action<ZombieHunter> InHomeAction;

		private PlayerViewController _player;
		private ZombieHuntersController _controller;
		private GameManager _gameManager;
		/// <summary>
		/// Reset to 0 whenever the zombie is out of range, so the first bite on coming close lands
		/// on the first frame in range.
		/// </summary>
		private float _attackTimer;

		protected override void Start()
		{
			base.Start();
			var playerObject = GameObject.FindWithTag("Player");
			if (playerObject != null)
				_player = playerObject.GetComponent<PlayerViewController>();
			var gameManagerObject = GameObject.FindWithTag("GameManager");
			if (gameManagerObject != null)
				_gameManager = gameManagerObject.GetComponent<GameManager>();
			_controller = FindObjectOfType<ZombieHuntersController>();
			SetState(AnimalState.Walk);
		}

		public override void Update()
		{
			if (CurrentState == AnimalState.Dead)
				return;
			base.Update();

			// Squared distances skip a square root; with AttackDistance 2 biting starts at a
			// squared distance of 4 or less.
			if (_player != null && target != null && target == _player.ZombieTarget
			    && (target.position - transform.position).sqrMagnitude <= AttackDistance * AttackDistance)
			{
				SetState(AnimalState.Attack);
				_attackTimer -= Time.deltaTime;
				if (_attackTimer <= 0f)
				{
					// With AttackInterval 1.5 the player takes Damage at 0, 1.5 and 3 seconds of
					// staying in range.
					_attackTimer = AttackInterval;
					_player.MakeDamage(Damage);
					PlaySound("zombie_attack");
				}
				return;
			}

			_attackTimer = 0f;
			SetState(targetReached || target == null ? AnimalState.Idle : AnimalState.Walk);
		}

		public override void OnTargetReached()
		{
			if (_controller != null && target == _controller.HomeTarget)
			{
				if (InHomeAction != null)
					InHomeAction(this);
				// InHomeAction runs before Destroy, so the handler still sees a live object.
				Destroy(gameObject);
			}
		}

		public override void Hit(float damage, Vector3? hitPosition = null)
		{
			if (CurrentState == AnimalState.Dead)
				return;
			base.Hit(damage, hitPosition);
			Health -= damage;
			if (Health <= 0f)
				Die();
		}

		/// <summary>
		/// Walking into a tripwire sets it off on this hunter, as the player's own step does.
		/// </summary>
		private void OnTriggerEnter(Collider other)
		{
			if (CurrentState != AnimalState.Dead && other.gameObject.tag == "Tripwire")
				other.gameObject.GetComponent<TripwireController>().ExploseHunter(_gameManager, this);
		}

		private void Die()
		{
			SetState(AnimalState.Dead);
			// Stopping base movement leaves the body in place; later hits and tripwires are
			// ignored by the Dead checks.
			canMove = false;
			PlaySound("zombie_dead");

			Achievements.IncrementZombieKiller(1);
			var amountKilledZombies = PlayerPrefs.GetInt("AmountKilledZombies", 0) + 1;
			PlayerPrefs.SetInt("AmountKilledZombies", amountKilledZombies);
			Achievements.ChangeAmountKilledZombies(amountKilledZombies);
		}

		private void SetState(AnimalState state)
		{
			// Triggers fire only on a change, so calling this every frame does not restart the
			// animation.
			if (CurrentState == state)
				return;
			CurrentState = state;
			if (AnimatorContr != null)
				AnimatorContr.SetTrigger(state == AnimalState.Dead ? "Death" : state.ToString());
		}

		private void PlaySound(string soundName)
		{
			if (_gameManager != null && _gameManager.SoundManager != null)
				_gameManager.SoundManager.PlaySound(soundName);
		}
	}
}
