/*
 * Ground-placed Decor item using the KitchenTable prefabs, with shop price 400 and craft time 40,
 * made from 15 wood planks.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class KitchenTable : ItemBase
    {
        public KitchenTable() : base("KitchenTable", ItemCategory.Decor)
        {
            SetGroundPlacement("KitchenTable");
            ShopPrice = 400;
            CraftTime = 40;
            Recipe.Add(new WoodPlankItem(), 15);
        }
    }
}
