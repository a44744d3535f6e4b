/*
 * Ground-placed Decor rug with shop price 400 and craft time 30, made from 10 leather.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class BearRug : ItemBase
    {
        public BearRug() : base("Bear Rug", ItemCategory.Decor)
        {
            SetGroundPlacement("BearRug");
            ShopPrice = 400;
            CraftTime = 30;
            Recipe.Add(new Leather(), 10);
        }
    }
}
