/*
 * Ceiling part that snaps to the centre, ShopPrice 300; crafted from 10 GlassFragment and 5
 * WoodPlankItem with a CraftTime of 25.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class GlassCeiling : ConstructionItem
    {
        public GlassCeiling() : base("GlassCeiling", ConstructionObjectType.Ceiling, "GlassCeiling")
        {
            ShopPrice = 300;
            CraftTime = 25;
            Recipe.Add(new GlassFragment(), 10);
            Recipe.Add(new WoodPlankItem(), 5);
        }
    }
}
