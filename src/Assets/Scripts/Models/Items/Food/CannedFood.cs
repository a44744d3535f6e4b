/*
 * Named "Fish Canned Food"; it adds 35 to hunger and has a ShopPrice of 40.
 */
namespace Assets.Scripts.Models.Items.Food
{
    public class CannedFood : ConsumableItem
    {
        public CannedFood() : base("Fish Canned Food", ItemCategory.Common)
        {
            HungerEffect = 35;
            ShopPrice = 40;
        }
    }
}
