/*
 * Mirrors a remote player's avatar. Position and rotation are copied straight onto the transform,
 * and an integer animation type is mapped back to a legacy Animation clip name, which is played
 * only when it differs from the last one played.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models
{
	public class OpponentViewController : MonoBehaviour
	{
		public Animation CharacterAnimation;
		private Dictionary<string,PlayerAnimationType> _animationLinks;

		private int _currentAnimation;

		public void Init()
		{ 
			// Maps clip names to types; SetPlayerAnimation goes from type to name by scanning the
			// values.
			_animationLinks = new Dictionary<string, PlayerAnimationType>();
			_animationLinks["idle"] = PlayerAnimationType.Idle;
			_animationLinks["walk1"] = PlayerAnimationType.Walk;
			_animationLinks["run"] = PlayerAnimationType.Run;
			_animationLinks["attack1"] = PlayerAnimationType.MeleeAttack;
			_animationLinks["jump"] = PlayerAnimationType.Jump;
			_animationLinks["attack2"] = PlayerAnimationType.BowAttack;

			_currentAnimation = 0;
		}
		public void SetPlayerInformation(float posX, float posY, float posZ, float rotX, float rotY, float rotZ)
		{			
			transform.position = new Vector3(posX, posY, posZ);
			transform.rotation= Quaternion.Euler(rotX, rotY, rotZ);
		}

		public void SetPlayerAnimation(int animationType)
		{
			// _currentAnimation starts at 0, so a first request for 0 plays nothing. A type with
			// no matching clip leaves the current animation unchanged.
			if (_currentAnimation == animationType)
			{
				return;
			}
			if (_animationLinks == null)
			{
				Init();
			}
			foreach (var link in _animationLinks)
			{
				if ((int)link.Value == animationType)
				{
					CharacterAnimation.Play(link.Key);
					_currentAnimation = animationType;
					return;
				} 
			}
		}

		public void SetPlayerAction(int actionType, int targetObjectId)
		{
			
		}
	}
}
