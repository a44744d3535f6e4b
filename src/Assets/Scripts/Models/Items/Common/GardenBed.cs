/*
 * Set for ground placement as "GardenBed"; crafted from 20 wood and 5 Manure with a CraftTime of
 * 40.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class GardenBed : ItemBase
    {
        public GardenBed() : base("GardenBed", ItemCategory.Common)
        {
            SetGroundPlacement("GardenBed");
            CraftTime = 40;
            Recipe.Add(new WoodResource(), 20);
            Recipe.Add(new Manure(), 5);
        }
    }
}
