/*
 * Wall part with four snap points, one at the middle of each square edge; 10 Brick, CraftTime 20.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class BrickWall : ConstructionItem
    {
        public BrickWall() : base("BrickWall", ConstructionObjectType.Wall, "BrickWall")
        {
            CraftTime = 20;
            Recipe.Add(new Brick(), 10);
        }
    }
}
