/*
 * Decor item whose Name and ground prefab are both CupboardClosed, with shop price 600 and craft
 * time 60, made from 30 wood planks.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Furniture
{
    public class ClosedCupboardItem : ItemBase
    {
        public ClosedCupboardItem() : base("CupboardClosed", ItemCategory.Decor)
        {
            SetGroundPlacement("CupboardClosed");
            ShopPrice = 600;
            CraftTime = 60;
            Recipe.Add(new WoodPlankItem(), 30);
        }
    }
}
