/*
 * Adds 40 to thirst; it is full packing whose PackingItem names the empty bottle, which in turn
 * names this item back.
 */
namespace Assets.Scripts.Models.Items.Food
{
    public class BottledWater : ConsumableItem
    {
        public BottledWater() : base("Bottled Water", ItemCategory.Common)
        {
            ThirstEffect = 40;
            IsFullPacking = true;
            PackingItem = "Empty Bottled Water";
            ShopPrice = 30;
        }
    }
}
