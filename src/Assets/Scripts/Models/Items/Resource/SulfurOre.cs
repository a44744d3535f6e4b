/*
 * Resource that only a furnace cooks, with 8 energy, into one Sulfur held as a new instance.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Resource
{
    public class SulfurOre : ItemBase
    {
        public SulfurOre() : base("SulfurOre", ItemCategory.Resource)
        {
            CookingResult = new Dictionary<ItemBase, int> { { new Sulfur(), 1 } };
            EnergyToCook = 8;
            ItemConverterTypes.Add(ItemConverterType.Furnace);
        }
    }
}
