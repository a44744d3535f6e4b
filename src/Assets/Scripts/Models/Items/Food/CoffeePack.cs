/*
 * Adds 30 to energy and 10 to mood, with a ShopPrice of 50.
 */
namespace Assets.Scripts.Models.Items.Food
{
    public class CoffeePack : ConsumableItem
    {
        public CoffeePack() : base("CoffeePack", ItemCategory.Common)
        {
            EnergyEffect = 30;
            MoodEffect = 10;
            ShopPrice = 50;
        }
    }
}
