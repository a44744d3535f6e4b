/*
 * Set for ground placement as "CampFire"; crafted from 10 wood and 5 stone with a CraftTime of 20.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class CampFireItem : ItemBase
    {
        public CampFireItem() : base("Camp Fire", ItemCategory.Common)
        {
            SetGroundPlacement("CampFire");
            CraftTime = 20;
            Recipe.Add(new WoodResource(), 10);
            Recipe.Add(new StoneResource(), 5);
        }
    }
}
