/*
 * Ground-placed Decor rug costing 400 in the shop, crafted in 30 from 15 cloth and 5 fiber.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class ModernRug : ItemBase
    {
        public ModernRug() : base("Modern Rug", ItemCategory.Decor)
        {
            SetGroundPlacement("ModernRug");
            ShopPrice = 400;
            CraftTime = 30;
            Recipe.Add(new Cloth(), 15);
            Recipe.Add(new Fiber(), 5);
        }
    }
}
