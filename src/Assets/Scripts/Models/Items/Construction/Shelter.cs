/*
 * Set for ground placement as "Shelter"; it is a plain ItemBase with no build-square points,
 * needing 30 wood and 10 Cloth.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class Shelter : ItemBase
    {
        public Shelter() : base("Shelter", ItemCategory.Construction)
        {
            SetGroundPlacement("Shelter");
            CraftTime = 60;
            Recipe.Add(new WoodResource(), 30);
            Recipe.Add(new Cloth(), 10);
        }
    }
}
