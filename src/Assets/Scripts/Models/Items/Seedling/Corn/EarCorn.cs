/*
 * Common consumable with HungerEffect 10 that either a furnace or an oil lamp can cook, for 3
 * energy, into one Popcorn.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Seedling.Corn
{
    public class EarCorn : ConsumableItem
    {
        public EarCorn() : base("EarCorn", ItemCategory.Common)
        {
            HungerEffect = 10;
            CookingResult = new Dictionary<ItemBase, int> { { new Popcorn(), 1 } };
            EnergyToCook = 3;
            ItemConverterTypes.Add(ItemConverterType.Furnace);
            ItemConverterTypes.Add(ItemConverterType.OilLamp);
        }
    }
}
