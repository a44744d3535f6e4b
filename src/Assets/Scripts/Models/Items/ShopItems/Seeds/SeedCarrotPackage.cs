/*
 * Builds a shop offer that puts carrot seeds in its contents and sets its total caps price.
 */
using Assets.Scripts.Models.Items.Seedling.Carrot;
using Assets.Scripts.Models.Items.ShopItems;

namespace Assets.Scripts.Models.Items.ShopItems.Seeds
{
    /// <summary>
    /// amount of SeedCarrot for 10 caps each.
    /// </summary>
    public class SeedCarrotPackage : ShopItem
    {
        /// <summary>
        /// The price is amount times 10, so 5 seeds cost 50 caps.
        /// </summary>
        public SeedCarrotPackage(int amount) : base("SeedCarrotPackage", amount * 10)
        {
            Items.Add(new SeedCarrot(), amount);
        }
    }
}
