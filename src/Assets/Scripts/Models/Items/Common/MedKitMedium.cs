/*
 * Middle med kit: adds 50 health, half the large kit's amount; ShopPrice 100, crafted from 10
 * Cloth and 3 AloeVera, CraftTime 20.
 */
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Seedling.AloeVera;

namespace Assets.Scripts.Models.Items.Common
{
    public class MedKitMedium : ConsumableItem
    {
        public MedKitMedium() : base("MedKit Medium", ItemCategory.Common)
        {
            HealthEffect = 50;
            ShopPrice = 100;
            CraftTime = 20;
            Recipe.Add(new Cloth(), 10);
            Recipe.Add(new AloeVera(), 3);
        }
    }
}
