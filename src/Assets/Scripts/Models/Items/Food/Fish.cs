/*
 * Eaten raw it adds 8 to hunger but takes 5 from health. A Furnace or OilLamp cooks it, with
 * EnergyToCook 5, into one GrilledFish that adds 25 to hunger and 5 to health.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Food
{
    public class Fish : ConsumableItem
    {
        public Fish() : base("Fish", ItemCategory.Common)
        {
            HungerEffect = 8;
            HealthEffect = -5;
            CookingResult = new Dictionary<ItemBase, int> { { new GrilledFish(), 1 } };
            EnergyToCook = 5;
            ItemConverterTypes.Add(ItemConverterType.Furnace);
            ItemConverterTypes.Add(ItemConverterType.OilLamp);
        }
    }
}
