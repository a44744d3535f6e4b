/*
 * Ground-placed Decor item sold for 1000 that adds no recipe entries.
 */
namespace Assets.Scripts.Models.Items.Interior
{
    public class SlotMachine : ItemBase
    {
        public SlotMachine() : base("SlotMachine", ItemCategory.Decor)
        {
            SetGroundPlacement("SlotMachine");
            ShopPrice = 1000;
        }
    }
}
