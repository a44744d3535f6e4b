/*
 * Non-stacking Common item with durability 600; pass a saved current durability, or -1 for full.
 */
namespace Assets.Scripts.Models.Items.Pets
{
    public class HuskiesItem : ItemBase
    {
        public HuskiesItem(int currentDurability = -1) : base("Huskies", ItemCategory.Common)
        {
            SetDurability(600, currentDurability);
            IsStackable = false;
        }
    }
}
