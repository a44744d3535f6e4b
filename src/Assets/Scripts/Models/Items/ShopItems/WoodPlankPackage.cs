using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.ShopItems
{
    /// <summary>
    /// amount of WoodPlankItem for 10 caps each.
    /// </summary>
    public class WoodPlankPackage : ShopItem
    {
        public WoodPlankPackage(int amount) : base("WoodPlankPackage", amount * 10)
        {
            Items.Add(new WoodPlankItem(), amount);
        }
    }
}
