/*
 * Holds inspector-set references to one menu button's root, background, icon, label and reward
 * badge, so that panels can recolor the label or hide the badge.
 */
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuControllers
{
    public class UiMenuButton : MonoBehaviour
    {
        public GameObject Root;
        public UISprite Background;
        public UISprite Icon;
        public UILabel Label;
        public GameObject RewardObject;
        public UILabel RewardLabel;
    }
}
