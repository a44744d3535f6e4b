/*
 * Stairs part named "Wooden Stairs" that snaps to the centre; costs 12 WoodPlankItem, CraftTime
 * 25.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class WoodenStairs : ConstructionItem
    {
        public WoodenStairs() : base("Wooden Stairs", ConstructionObjectType.Stairs, "WoodenStairs")
        {
            CraftTime = 25;
            Recipe.Add(new WoodPlankItem(), 12);
        }
    }
}
