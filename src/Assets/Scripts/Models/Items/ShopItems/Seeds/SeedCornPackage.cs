using Assets.Scripts.Models.Items.Seedling.Corn;
using Assets.Scripts.Models.Items.ShopItems;

namespace Assets.Scripts.Models.Items.ShopItems.Seeds
{
    /// <summary>
    /// amount of SeedCorn for 10 caps each.
    /// </summary>
    public class SeedCornPackage : ShopItem
    {
        public SeedCornPackage(int amount) : base("SeedCornPackage", amount * 10)
        {
            Items.Add(new SeedCorn(), amount);
        }
    }
}
