/*
 * Plays the hands' animations by firing an Animator trigger named after each HandsStates value and
 * remembering the last state set. Start puts the hands into EmptyIdle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models 
{
    public class HandsController : MonoBehaviour
    {

		public Animator Animator;
		public Transform WeaponPlacer;

	    /// <summary>
	    /// Maps each state to its trigger name; a state missing from this table makes SetState
	    /// throw KeyNotFoundException.
	    /// </summary>
	    private Dictionary<HandsStates, string> _animationStates = new Dictionary<HandsStates, string>() 
        {
            {HandsStates.IdleWeapon, "IdleWeapon"},
            {HandsStates.IdleWeaponWidthTorch, "IdleWeaponWidthTorch"},

            {HandsStates.EmptyIdle, "EmptyIdle"},
            {HandsStates.EmptyIdleWidthTorch, "EmptyIdleWidthTorch"},


            {HandsStates.Run, "Run"},

            {HandsStates.RightHandAttack1, "RightHandAttack1"},
            {HandsStates.RightHandAttackWidthTorch, "RightHandAttackWidthTorch"},
            {HandsStates.LeftHandAttack, "LeftHandAttack"},

            {HandsStates.RightHandBit, "RightHandBit"},
            {HandsStates.LeftHandBit, "LeftHandBit"},

            {HandsStates.ChangeWeapon, "ChangeWeapon"},
	    };

        public HandsStates CurrentState { get; private set; }

        void Start()
        {
			SetState(HandsStates.EmptyIdle);
        }

		public void SetState(HandsStates state)
		{
            // A move between the two empty idle states, with or without torch, is skipped, so no
            // trigger fires and CurrentState keeps its old value.
            if((CurrentState == HandsStates.EmptyIdle || CurrentState == HandsStates.EmptyIdleWidthTorch) &&
                (state == HandsStates.EmptyIdle || state == HandsStates.EmptyIdleWidthTorch))
                return;


			Animator.SetTrigger(_animationStates[state]);

			CurrentState = state;
		}

    }
}
