/*
 * Ground-placed Decor rug with shop price 400 and craft time 30, made from 10 leather.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class ZebraRug : ItemBase
    {
        public ZebraRug() : base("Zebra Rug", ItemCategory.Decor)
        {
            SetGroundPlacement("ZebraRug");
            ShopPrice = 400;
            CraftTime = 30;
            Recipe.Add(new Leather(), 10);
        }
    }
}
