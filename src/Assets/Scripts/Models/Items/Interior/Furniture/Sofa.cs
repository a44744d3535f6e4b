/*
 * Ground-placed Decor item costing 600 in the shop, crafted in 60 from 15 wood planks and 10
 * cloth.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class Sofa : ItemBase
    {
        public Sofa() : base("Sofa", ItemCategory.Decor)
        {
            SetGroundPlacement("Sofa");
            ShopPrice = 600;
            CraftTime = 60;
            Recipe.Add(new WoodPlankItem(), 15);
            Recipe.Add(new Cloth(), 10);
        }
    }
}
