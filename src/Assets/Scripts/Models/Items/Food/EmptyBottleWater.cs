/*
 * Not a consumable: the empty packing, whose PackingItem points back to "Bottled Water".
 */
namespace Assets.Scripts.Models.Items.Food
{
    public class EmptyBottleWater : ItemBase
    {
        public EmptyBottleWater() : base("Empty Bottled Water", ItemCategory.Common)
        {
            IsEmptyPacking = true;
            PackingItem = "Bottled Water";
        }
    }
}
