/*
 * Set for ground placement as "Pigsty"; crafted from 60 wood and 10 Rope with a CraftTime of 90.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class Pigsty : ItemBase
    {
        public Pigsty() : base("Pigsty", ItemCategory.Common)
        {
            SetGroundPlacement("Pigsty");
            CraftTime = 90;
            Recipe.Add(new WoodResource(), 60);
            Recipe.Add(new Rope(), 10);
        }
    }
}
