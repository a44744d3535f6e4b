/*
 * Stairs part that snaps to the square's centre; crafted from 12 Brick with a CraftTime of 25.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class BrickStairs : ConstructionItem
    {
        public BrickStairs() : base("BrickStairs", ConstructionObjectType.Stairs, "BrickStairs")
        {
            CraftTime = 25;
            Recipe.Add(new Brick(), 12);
        }
    }
}
