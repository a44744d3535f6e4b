/*
 * Ground-placed Decor item with shop price 500 and craft time 60, made from 20 wood planks plus 10
 * cloth.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class BedItem : ItemBase
    {
        public BedItem() : base("Bed", ItemCategory.Decor)
        {
            SetGroundPlacement("Bed");
            ShopPrice = 500;
            CraftTime = 60;
            Recipe.Add(new WoodPlankItem(), 20);
            Recipe.Add(new Cloth(), 10);
        }
    }
}
