/*
 * Largest of the three med kits: adds 100 health, ShopPrice 200, crafted from 20 Cloth and 5
 * AloeVera with CraftTime 30.
 */
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Seedling.AloeVera;

namespace Assets.Scripts.Models.Items.Common
{
    public class MedKitLarge : ConsumableItem
    {
        public MedKitLarge() : base("MedKit Large", ItemCategory.Common)
        {
            HealthEffect = 100;
            ShopPrice = 200;
            CraftTime = 30;
            Recipe.Add(new Cloth(), 20);
            Recipe.Add(new AloeVera(), 5);
        }
    }
}
