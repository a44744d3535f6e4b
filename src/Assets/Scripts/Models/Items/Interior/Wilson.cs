/*
 * Ground-placed Decor item priced 300 in the shop, crafted in 20 from 2 leather and 3 cloth.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior
{
    public class Wilson : ItemBase
    {
        public Wilson() : base("Wilson", ItemCategory.Decor)
        {
            SetGroundPlacement("Wilson");
            ShopPrice = 300;
            CraftTime = 20;
            Recipe.Add(new Leather(), 2);
            Recipe.Add(new Cloth(), 3);
        }
    }
}
