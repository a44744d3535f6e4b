/*
 * Decor item named and placed as CupboardRoomDivider, sold for 600 and crafted in 60 from 25 wood
 * planks.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class RoomDividerCupboardItem : ItemBase
    {
        public RoomDividerCupboardItem() : base("CupboardRoomDivider", ItemCategory.Decor)
        {
            SetGroundPlacement("CupboardRoomDivider");
            ShopPrice = 600;
            CraftTime = 60;
            Recipe.Add(new WoodPlankItem(), 25);
        }
    }
}
