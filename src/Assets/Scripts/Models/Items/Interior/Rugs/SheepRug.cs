/*
 * Ground-placed Decor rug priced 400 in the shop and crafted in 30 from 8 leather plus 4 cloth.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class SheepRug : ItemBase
    {
        public SheepRug() : base("Sheep Rug", ItemCategory.Decor)
        {
            SetGroundPlacement("SheepRug");
            ShopPrice = 400;
            CraftTime = 30;
            Recipe.Add(new Leather(), 8);
            Recipe.Add(new Cloth(), 4);
        }
    }
}
