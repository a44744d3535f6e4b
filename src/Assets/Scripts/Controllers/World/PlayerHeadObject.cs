/*
 * Passes the head's water state on to the player. UnderWater toggles the effect object,
 * FpsControls.UnderWaterMode and PlayerViewController.IsUnderWater together, while InWaterMode
 * sets only FpsControls.InWaterMode.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World {
    public class PlayerHeadObject : MonoBehaviour {
        public PlayerViewController Player;

        public GameObject UnderWaterEffect;

        public void UnderWater(bool under) {
            UnderWaterEffect.SetActive(under);
            Player.gameObject.GetComponent<FpsControls>().UnderWaterMode = under;
            Player.IsUnderWater = under;
        }

        public void InWaterMode(bool inWater) {
            Player.gameObject.GetComponent<FpsControls>().InWaterMode = inWater;
        }
    }
}
