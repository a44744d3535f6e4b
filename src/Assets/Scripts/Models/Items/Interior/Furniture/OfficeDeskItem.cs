/*
 * Ground-placed Decor item priced 500 in the shop, crafted in 60 from 20 wood planks and 5 metal
 * fragments.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class OfficeDeskItem : ItemBase
    {
        public OfficeDeskItem() : base("OfficeDesk", ItemCategory.Decor)
        {
            SetGroundPlacement("OfficeDesk");
            ShopPrice = 500;
            CraftTime = 60;
            Recipe.Add(new WoodPlankItem(), 20);
            Recipe.Add(new MetalFragment(), 5);
        }
    }
}
