/*
 * Lets a hit collider lead back to its creature; IsHunter tells callers whether to use Hunter or
 * Animal.
 */
using Assets.Scripts.Models.Enemies;
using UnityEngine;

namespace Assets.Scripts.Controllers.World {
    public class AnimalColliderLink : MonoBehaviour {
        public Animal Animal;

        public Hunter Hunter;

        public bool IsHunter;
    }
}
