using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.ShopItems
{
    /// <summary>
    /// amount of Brick for 20 caps each.
    /// </summary>
    public class BrickPackage : ShopItem
    {
        public BrickPackage(int amount) : base("BrickPackage", amount * 20)
        {
            Items.Add(new Brick(), amount);
        }
    }
}
