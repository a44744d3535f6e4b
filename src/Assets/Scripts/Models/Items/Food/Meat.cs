/*
 * Eaten raw it adds 10 to hunger but takes 5 from health; a Furnace or OilLamp cooks it, with
 * EnergyToCook 5, into one MeatGrilled.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Food
{
    public class Meat : ConsumableItem
    {
        public Meat() : base("Meat", ItemCategory.Common)
        {
            HungerEffect = 10;
            HealthEffect = -5;
            CookingResult = new Dictionary<ItemBase, int> { { new MeatGrilled(), 1 } };
            EnergyToCook = 5;
            ItemConverterTypes.Add(ItemConverterType.Furnace);
            ItemConverterTypes.Add(ItemConverterType.OilLamp);
        }
    }
}
