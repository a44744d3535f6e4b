/*
 * Smallest med kit: adds 25 health, ShopPrice 50, and is crafted from 5 Cloth and 1 AloeVera with
 * a CraftTime of 10.
 */
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Seedling.AloeVera;

namespace Assets.Scripts.Models.Items.Common
{
    public class MedKitSmall : ConsumableItem
    {
        public MedKitSmall() : base("MedKit Small", ItemCategory.Common)
        {
            HealthEffect = 25;
            ShopPrice = 50;
            CraftTime = 10;
            Recipe.Add(new Cloth(), 5);
            Recipe.Add(new AloeVera(), 1);
        }
    }
}
