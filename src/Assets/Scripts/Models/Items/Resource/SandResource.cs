/*
 * Resource that a furnace cooks into one GlassFragment for 5 energy; its Name and IconSprite are
 * both SandResource.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Resource
{
    public class SandResource : ItemBase
    {
        public SandResource() : base("SandResource", ItemCategory.Resource)
        {
            CookingResult = new Dictionary<ItemBase, int> { { new GlassFragment(), 1 } };
            EnergyToCook = 5;
            ItemConverterTypes.Add(ItemConverterType.Furnace);
        }
    }
}
