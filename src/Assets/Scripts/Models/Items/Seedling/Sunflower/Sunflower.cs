/*
 * Resource that a furnace or an oil lamp cooks, for 3 energy, into three GrilledSeed, so one
 * sunflower yields three times what one Seed does.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Seedling.Sunflower
{
    public class Sunflower : ItemBase
    {
        public Sunflower() : base("Sunflower", ItemCategory.Resource)
        {
            CookingResult = new Dictionary<ItemBase, int> { { new GrilledSeed(), 3 } };
            EnergyToCook = 3;
            ItemConverterTypes.Add(ItemConverterType.Furnace);
            ItemConverterTypes.Add(ItemConverterType.OilLamp);
        }
    }
}
