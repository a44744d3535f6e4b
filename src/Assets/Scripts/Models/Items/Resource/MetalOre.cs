/*
 * Resource that only a furnace cooks, with 8 energy, into one MetalFragment held as a new
 * instance.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Resource
{
    public class MetalOre : ItemBase
    {
        public MetalOre() : base("MetalOre", ItemCategory.Resource)
        {
            CookingResult = new Dictionary<ItemBase, int> { { new MetalFragment(), 1 } };
            EnergyToCook = 8;
            ItemConverterTypes.Add(ItemConverterType.Furnace);
        }
    }
}
