/*
 * Set for ground placement as "Furnace"; its recipe takes 50 stone and 10 wood, with a CraftTime
 * of 60.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class FurnaceItem : ItemBase
    {
        public FurnaceItem() : base("Furnace", ItemCategory.Common)
        {
            SetGroundPlacement("Furnace");
            CraftTime = 60;
            Recipe.Add(new StoneResource(), 50);
            Recipe.Add(new WoodResource(), 10);
        }
    }
}
