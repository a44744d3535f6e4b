using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.ShopItems
{
    /// <summary>
    /// amount of CobblestoneItem for 15 caps each.
    /// </summary>
    public class CobblestonePackage : ShopItem
    {
        public CobblestonePackage(int amount) : base("CobblestonePackage", amount * 15)
        {
            Items.Add(new CobblestoneItem(), amount);
        }
    }
}
