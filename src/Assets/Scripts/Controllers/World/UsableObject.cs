/*
 * Lets the player use an object through IBaseInteractive, refusing while Locked is set, and
 * supplies a localization key for the message shown when the object is not in use.
 */
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// Allow item to be actioned by press or drag camera into action
    /// </summary>
    public class UsableObject : MonoBehaviour, IBaseInteractive
    {
        public bool Locked;
        public string IsNotUsingLocalizationKey;

        /// <summary>
        /// Returns null when the key is null or empty; otherwise it hands back the key itself,
        /// unchanged.
        /// </summary>
        public string IsNotUsingLocalization
        {
            get
            {
                if (string.IsNullOrEmpty(IsNotUsingLocalizationKey))
                    return null;

                return IsNotUsingLocalizationKey;
            }
        }

        /// <summary>
        /// Returns whether the use went through; a locked object does nothing and reports false.
        /// </summary>
        public bool Use()
        {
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
