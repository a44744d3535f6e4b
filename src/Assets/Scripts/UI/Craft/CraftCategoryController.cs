/*
 * Pairs an ItemCategory with its background sprite on a craft-menu object.
 */
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.Craft {
    public class CraftCategoryController : MonoBehaviour {    
        public ItemCategory Category;
        public UISprite Background;
    }
}
