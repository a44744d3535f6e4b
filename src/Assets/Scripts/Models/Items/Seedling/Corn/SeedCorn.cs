/*
 * Resource seed with durability 400, optionally restored from a saved value.
 */
namespace Assets.Scripts.Models.Items.Seedling.Corn
{
    public class SeedCorn : ItemBase
    {
        public SeedCorn(int currentDurability = -1) : base("SeedCorn", ItemCategory.Resource)
        {
            SetDurability(400, currentDurability);
        }
    }
}
