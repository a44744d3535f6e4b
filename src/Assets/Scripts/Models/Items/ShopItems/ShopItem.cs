/*
 * Base for shop bundles: a subclass passes one name and a total price to the constructor, then
 * fills Items with item-to-count entries.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.ShopItems
{
    /// <summary>
    /// A bundle sold in the shop for Price caps.
    /// </summary>
    public class ShopItem
    {
        public Dictionary<ItemBase, int> Items { get; protected set; }
        public string IconSprite { get; protected set; }
        public string LocalizationName { get; protected set; }
        public string Description { get; protected set; }
        public int Price { get; protected set; }

        protected ShopItem(string name, int price)
        {
            Items = new Dictionary<ItemBase, int>();
            LocalizationName = name;
            // For the name "SeedCornPackage" the key becomes "SeedCornPackage_description"; the
            // icon and localization keys reuse the name unchanged.
            Description = name + "_description";
            IconSprite = name;
            Price = price;
        }
    }
}
