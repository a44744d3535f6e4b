/*
 * Ground-placed Decor rug priced 400 in the shop, crafted in 30 from 15 cloth and 2 leather.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class TraditionalRug : ItemBase
    {
        public TraditionalRug() : base("Traditional Rug", ItemCategory.Decor)
        {
            SetGroundPlacement("TraditionalRug");
            ShopPrice = 400;
            CraftTime = 30;
            Recipe.Add(new Cloth(), 15);
            Recipe.Add(new Leather(), 2);
        }
    }
}
