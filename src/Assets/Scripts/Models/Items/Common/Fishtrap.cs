/*
 * Set for ground placement as "Fishtrap"; crafted from 10 wood and 5 Rope with a CraftTime of 30.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class Fishtrap : ItemBase
    {
        public Fishtrap() : base("Fishtrap", ItemCategory.Common)
        {
            SetGroundPlacement("Fishtrap");
            CraftTime = 30;
            Recipe.Add(new WoodResource(), 10);
            Recipe.Add(new Rope(), 5);
        }
    }
}
