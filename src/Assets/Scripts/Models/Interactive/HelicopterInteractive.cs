/*
 * A helicopter that can be used only when Locked is false. Use first plays the diary sound while
 * the "DiaryHelicopter" flag is unset, then sets the flag. A locked use returns false, with
 * "no_fuel" as its IsNotUsingLocalization key.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class HelicopterInteractive : MonoBehaviour, IBaseInteractive
    {
        public bool Locked;

        public string IsNotUsingLocalization
        {
            get { return "no_fuel"; }
        }

        public bool Use()
        {
            // The flag is set before the sound plays, so later uses skip this block.
            if (!PlayerPrefbsManager.IsTrue("DiaryHelicopter"))
            {
                PlayerPrefbsManager.SetTrue("DiaryHelicopter");
                var gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
                gameManager.SoundManager.PlaySound("write_diary");
            }

            if (!Locked)
            {
                StartAction();
                return true;
            }

            return false;
        }

        public bool IsUsing()
        {
            return true;
        }

        public void Hide()
        {
        }

        private void StartAction()
        {
        }
    }
}
