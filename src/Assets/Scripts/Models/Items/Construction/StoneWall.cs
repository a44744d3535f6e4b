/*
 * Wall part named "Stone Wall" with four edge snap points; 10 CobblestoneItem, CraftTime 20.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class StoneWall : ConstructionItem
    {
        public StoneWall() : base("Stone Wall", ConstructionObjectType.Wall, "StoneWall")
        {
            CraftTime = 20;
            Recipe.Add(new CobblestoneItem(), 10);
        }
    }
}
