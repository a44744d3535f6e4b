/*
 * Named "Inventory Box" and set for ground placement as "InventoryBox"; crafted from 30 wood,
 * CraftTime 30.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class InventoryBoxItem : ItemBase
    {
        public InventoryBoxItem() : base("Inventory Box", ItemCategory.Common)
        {
            SetGroundPlacement("InventoryBox");
            CraftTime = 30;
            Recipe.Add(new WoodResource(), 30);
        }
    }
}
