/*
 * Resource seed with durability 500, restored from a saved current value when one is passed.
 */
namespace Assets.Scripts.Models.Items.Seedling.AloeVera
{
    public class SeedAloeVera : ItemBase
    {
        public SeedAloeVera(int currentDurability = -1) : base("SeedAloeVera", ItemCategory.Resource)
        {
            SetDurability(500, currentDurability);
        }
    }
}
