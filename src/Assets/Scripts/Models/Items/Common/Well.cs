/*
 * Set for ground placement as "Well"; it needs 50 stone, 20 wood and 5 Rope, with a CraftTime of
 * 120.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class Well : ItemBase
    {
        public Well() : base("Well", ItemCategory.Common)
        {
            SetGroundPlacement("Well");
            CraftTime = 120;
            Recipe.Add(new StoneResource(), 50);
            Recipe.Add(new WoodResource(), 20);
            Recipe.Add(new Rope(), 5);
        }
    }
}
