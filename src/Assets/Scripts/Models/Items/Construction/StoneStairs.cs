/*
 * Stairs part that snaps to the square's centre; crafted from 12 CobblestoneItem with a CraftTime
 * of 25.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class StoneStairs : ConstructionItem
    {
        public StoneStairs() : base("StoneStairs", ConstructionObjectType.Stairs, "StoneStairs")
        {
            CraftTime = 25;
            Recipe.Add(new CobblestoneItem(), 12);
        }
    }
}
