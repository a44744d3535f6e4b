/*
 * Resource that only a furnace cooks into one Titanium, needing 15 energy, the highest
 * EnergyToCook among these items.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Resource
{
    public class TitaniumOre : ItemBase
    {
        public TitaniumOre() : base("TitaniumOre", ItemCategory.Resource)
        {
            CookingResult = new Dictionary<ItemBase, int> { { new Titanium(), 1 } };
            EnergyToCook = 15;
            ItemConverterTypes.Add(ItemConverterType.Furnace);
        }
    }
}
