/*
 * Resource seed with durability 300; omit the argument to get a new, full one.
 */
namespace Assets.Scripts.Models.Items.Seedling.Carrot
{
    public class SeedCarrot : ItemBase
    {
        public SeedCarrot(int currentDurability = -1) : base("SeedCarrot", ItemCategory.Resource)
        {
            SetDurability(300, currentDurability);
        }
    }
}
