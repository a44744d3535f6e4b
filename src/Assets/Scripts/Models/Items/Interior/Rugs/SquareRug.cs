/*
 * Ground-placed Decor rug with shop price 400 and craft time 30, made from 12 cloth.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class SquareRug : ItemBase
    {
        public SquareRug() : base("Square Rug", ItemCategory.Decor)
        {
            SetGroundPlacement("SquareRug");
            ShopPrice = 400;
            CraftTime = 30;
            Recipe.Add(new Cloth(), 12);
        }
    }
}
