using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.Mechanics
{
	/// <summary>
	/// Play with keyboard and mouse, once the player has pressed Space: W, A, S, D walk, Shift
	/// sprints, the left mouse button attacks, E uses (held, it carries), I opens the inventory
	/// and 1 to 5 pick the quick slots. The mouse turns the camera through FpsControls.
	/// </summary>
	public class KeyboardInputController : MonoBehaviour
	{
		private static readonly KeyCode[] QuickSlotKeys = { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5 };

		private bool _sprintHeld;
		private bool _attackHeld;
		private bool _useHeld;

		public void ProcessInput(PlayerViewController player)
		{
			var move = Vector2.zero;
			if (Input.GetKey(KeyCode.W)) move.y += 1f;
			if (Input.GetKey(KeyCode.S)) move.y -= 1f;
			if (Input.GetKey(KeyCode.D)) move.x += 1f;
			if (Input.GetKey(KeyCode.A)) move.x -= 1f;
			if (!player.MoveController.RunMode)
				player.MoveController.LeftFingerInput = move.normalized;

			var sprint = Input.GetKey(KeyCode.LeftShift);
			if (sprint != _sprintHeld)
			{
				_sprintHeld = sprint;
				player.SprintButtonPressed(null, sprint);
			}

			if (Input.GetMouseButtonDown(0))
				player.AttackButtonClicked(null);
			var attack = Input.GetMouseButton(0);
			if (attack != _attackHeld)
			{
				_attackHeld = attack;
				player.AttackButtonPressed(null, attack);
			}

			var use = Input.GetKey(KeyCode.E);
			if (use != _useHeld)
			{
				_useHeld = use;
				player.UseButtonPressed(null, use);
			}

			if (Input.GetKeyDown(KeyCode.I))
				player.MainHud.InventoryButtonClicked(null);

			for (var i = 0; i < QuickSlotKeys.Length && i < player.QuickslotsPanel.QuickSlots.Count; i++)
			{
				if (Input.GetKeyDown(QuickSlotKeys[i]))
					player.QuickslotsPanel.QuickSlots[i].SendMessage("OnClick");
			}
		}
	}
}
