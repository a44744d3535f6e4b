/*
 * Trigger volume that tells the player's head object when the player body or the head itself
 * enters or leaves the water. A collider carrying PlayerViewController switches its child
 * PlayerHeadObject into water mode, while a collider carrying PlayerHeadObject is flagged as under
 * water, so body and head are tracked separately.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class WaterVolumeController : MonoBehaviour
    {
        public MeshRenderer WaterMesh;

        private void OnTriggerEnter(Collider otherCollider)
        {
            PlayerViewController player = otherCollider.GetComponent<PlayerViewController>();
            if (player != null)
                player.GetComponentInChildren<PlayerHeadObject>().InWaterMode(true);

            PlayerHeadObject playerHead = otherCollider.GetComponent<PlayerHeadObject>();
            if (playerHead != null)
                playerHead.UnderWater(true);
        }

        /// <summary>
        /// Mirrors OnTriggerEnter with false, so leaving the volume clears both flags.
        /// </summary>
        private void OnTriggerExit(Collider otherCollider)
        {
            PlayerViewController player = otherCollider.GetComponent<PlayerViewController>();
            if (player != null)
                player.GetComponentInChildren<PlayerHeadObject>().InWaterMode(false);

            PlayerHeadObject playerHead = otherCollider.GetComponent<PlayerHeadObject>();
            if (playerHead != null)
                playerHead.UnderWater(false);
        }
    }
}
