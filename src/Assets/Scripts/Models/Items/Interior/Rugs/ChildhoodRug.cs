/*
 * Decor rug costing 400 in the shop and crafted in 30 from 15 cloth; dropping the space from its
 * name gives IconSprite ChildhoodRug.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class ChildhoodRug : ItemBase
    {
        public ChildhoodRug() : base("Childhood Rug", ItemCategory.Decor)
        {
            SetGroundPlacement("ChildhoodRug");
            ShopPrice = 400;
            CraftTime = 30;
            Recipe.Add(new Cloth(), 15);
        }
    }
}
