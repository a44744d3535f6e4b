/*
 * Resource that only a furnace cooks, using 5 energy, into one Brick; the result dictionary holds
 * a new Brick instance.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Resource
{
    public class ClayResource : ItemBase
    {
        public ClayResource() : base("ClayResource", ItemCategory.Resource)
        {
            CookingResult = new Dictionary<ItemBase, int> { { new Brick(), 1 } };
            EnergyToCook = 5;
            ItemConverterTypes.Add(ItemConverterType.Furnace);
        }
    }
}
