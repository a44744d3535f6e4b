/*
 * Set for ground placement as "Fence" in the Construction category; crafted from 20 wood,
 * CraftTime 20.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class FenceItem : ItemBase
    {
        public FenceItem() : base("Fence", ItemCategory.Construction)
        {
            SetGroundPlacement("Fence");
            CraftTime = 20;
            Recipe.Add(new WoodResource(), 20);
        }
    }
}
