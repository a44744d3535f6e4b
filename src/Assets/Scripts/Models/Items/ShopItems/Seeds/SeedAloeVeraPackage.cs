/*
 * Builds a shop bundle of amount SeedAloeVera seeds at 10 caps each, so amount 4 puts one entry
 * with count 4 into Items and costs 40 caps.
 */
using Assets.Scripts.Models.Items.Seedling.AloeVera;
using Assets.Scripts.Models.Items.ShopItems;

namespace Assets.Scripts.Models.Items.ShopItems.Seeds
{
    /// <summary>
    /// amount of SeedAloeVera for 10 caps each.
    /// </summary>
    public class SeedAloeVeraPackage : ShopItem
    {
        public SeedAloeVeraPackage(int amount) : base("SeedAloeVeraPackage", amount * 10)
        {
            Items.Add(new SeedAloeVera(), amount);
        }
    }
}
