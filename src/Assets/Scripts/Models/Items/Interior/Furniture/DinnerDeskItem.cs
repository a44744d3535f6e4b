/*
 * Ground-placed Decor item using the DinnerDesk prefabs, with shop price 500 and craft time 60,
 * made from 20 wood planks.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class DinnerDeskItem : ItemBase
    {
        public DinnerDeskItem() : base("DinnerDesk", ItemCategory.Decor)
        {
            SetGroundPlacement("DinnerDesk");
            ShopPrice = 500;
            CraftTime = 60;
            Recipe.Add(new WoodPlankItem(), 20);
        }
    }
}
