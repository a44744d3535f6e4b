/*
 * Stairs part that snaps to the centre, ShopPrice 300; crafted from 12 GlassFragment and 5
 * WoodPlankItem, CraftTime 25.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class GlassStairs : ConstructionItem
    {
        public GlassStairs() : base("GlassStairs", ConstructionObjectType.Stairs, "GlassStairs")
        {
            ShopPrice = 300;
            CraftTime = 25;
            Recipe.Add(new GlassFragment(), 12);
            Recipe.Add(new WoodPlankItem(), 5);
        }
    }
}
