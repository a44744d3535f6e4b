/*
 * Ground-placed Decor table with shop price 400 and craft time 40, made from 10 wood planks.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class CoffeeTable : ItemBase
    {
        public CoffeeTable() : base("CoffeeTable", ItemCategory.Decor)
        {
            SetGroundPlacement("CoffeeTable");
            ShopPrice = 400;
            CraftTime = 40;
            Recipe.Add(new WoodPlankItem(), 10);
        }
    }
}
