using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
	/// <summary>
	/// The preview of an object the player is about to put on the ground. It is carried in
	/// front of the player and kept standing on the ground below, where the object will be laid.
	/// </summary>
	public class GroundPlacementItemController : MonoBehaviour
	{
		public float GroundSearchHeight = 5f;

		private PlayerViewController _player;

		public void Init(PlayerViewController player)
		{
			_player = player;
		}

		private void LateUpdate()
		{
			if (_player == null || transform.parent == null)
				return;
			var carryPoint = transform.parent.position;
			var ray = new Ray(carryPoint + Vector3.up * GroundSearchHeight, Vector3.down);
			var groundFound = false;
			var groundHit = new RaycastHit();
			foreach (var hit in Physics.RaycastAll(ray, GroundSearchHeight * 2f))
			{
				// The preview and the player stand on the ground; they are not the ground.
				if (hit.collider.transform.IsChildOf(transform) || hit.collider.transform.IsChildOf(_player.transform))
					continue;
				if (!groundFound || hit.distance < groundHit.distance)
				{
					groundHit = hit;
					groundFound = true;
				}
			}
			if (groundFound)
				transform.position = new Vector3(carryPoint.x, groundHit.point.y, carryPoint.z);
		}
	}
}
