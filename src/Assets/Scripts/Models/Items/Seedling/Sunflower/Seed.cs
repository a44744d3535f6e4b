/*
 * Resource seed with durability 300 that a furnace or an oil lamp cooks, for 2 energy, into one
 * GrilledSeed; its Name key is just "Seed".
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Seedling.Sunflower
{
    public class Seed : ItemBase
    {
        public Seed(int currentDurability = -1) : base("Seed", ItemCategory.Resource)
        {
            SetDurability(300, currentDurability);
            CookingResult = new Dictionary<ItemBase, int> { { new GrilledSeed(), 1 } };
            EnergyToCook = 2;
            ItemConverterTypes.Add(ItemConverterType.Furnace);
            ItemConverterTypes.Add(ItemConverterType.OilLamp);
        }
    }
}
