using Assets.Scripts.Models.Items.Seedling.Sunflower;
using Assets.Scripts.Models.Items.ShopItems;

namespace Assets.Scripts.Models.Items.ShopItems.Seeds
{
    /// <summary>
    /// amount of Seed for 10 caps each.
    /// </summary>
    public class SeedPackage : ShopItem
    {
        public SeedPackage(int amount) : base("SeedPackage", amount * 10)
        {
            Items.Add(new Seed(), amount);
        }
    }
}
