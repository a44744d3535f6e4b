/*
 * Ground-placed Decor item crafted in 60 from 20 wood planks and 5 metal fragments; it never sets
 * ShopPrice, so ShopPrice stays 0.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class WorkbenchItem : ItemBase
    {
        public WorkbenchItem() : base("Workbench", ItemCategory.Decor)
        {
            SetGroundPlacement("Workbench");
            CraftTime = 60;
            Recipe.Add(new WoodPlankItem(), 20);
            Recipe.Add(new MetalFragment(), 5);
        }
    }
}
