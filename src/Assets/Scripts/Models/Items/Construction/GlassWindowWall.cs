/*
 * Wall part with four edge snap points and no additional prefab, ShopPrice 300; crafted from 10
 * GlassFragment and 5 WoodPlankItem, CraftTime 25.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class GlassWindowWall : ConstructionItem
    {
        public GlassWindowWall() : base("Glass Window Wall", ConstructionObjectType.Wall, "GlassWindowWall")
        {
            ShopPrice = 300;
            CraftTime = 25;
            Recipe.Add(new GlassFragment(), 10);
            Recipe.Add(new WoodPlankItem(), 5);
        }
    }
}
