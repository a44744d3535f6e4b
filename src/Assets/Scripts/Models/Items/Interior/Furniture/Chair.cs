/*
 * Ground-placed Decor item priced 300 in the shop, crafted in 30 from 8 wood planks.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class Chair : ItemBase
    {
        public Chair() : base("Chair", ItemCategory.Decor)
        {
            SetGroundPlacement("Chair");
            ShopPrice = 300;
            CraftTime = 30;
            Recipe.Add(new WoodPlankItem(), 8);
        }
    }
}
