/*
 * Holds every attribute an item can have. The setters are protected, so only this class and its
 * subclasses assign them, mostly inside their constructors; CurrentDurability and CurrentMagazine
 * stay publicly writable because they change at runtime. The base constructor fills defaults
 * derived from the name and category first, and each subclass constructor then overrides what it
 * needs. Recipe, MiningTypes and ItemConverterTypes are created empty here, which lets subclasses
 * call Add on them directly. CookingResult is not created, so it stays null unless a subclass
 * assigns it.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Items.ItemEffects;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// What every item is. Name is the factory key; the localization keys and the icon follow from
    /// it unless an item sets its own. Durability -1 means the item never wears.
    /// </summary>
    public class ItemBase
    {
        public string Name { get; protected set; }
        public string LocalizedName { get; protected set; }
        public string Description { get; protected set; }
        public string LocalizedType { get; protected set; }
        public string IconSprite { get; protected set; }
        public ItemCategory Category { get; protected set; }
        public ClothingCategory ClothingCategory { get; protected set; }

        public int Durability { get; protected set; }
        public int CurrentDurability { get; set; }
        public float DamagePoints { get; protected set; }
        public bool IsStackable { get; protected set; }
        public bool Usable { get; protected set; }
        public ItemEffect ItemEffect { get; protected set; }

        /// <summary>
        /// Keys are ingredient item instances. ItemBase overrides neither Equals nor GetHashCode,
        /// so keys are compared by reference, and two separate new WoodPlankItem keys would not
        /// collide.
        /// </summary>
        public Dictionary<ItemBase, int> Recipe { get; protected set; }
        public int CraftTime { get; protected set; }
        public int ShopPrice { get; protected set; }

        public bool MiningItem { get; protected set; }
        public List<CraftResourceType> MiningTypes { get; protected set; }
        public float GetResourceFactor { get; protected set; }

        public string Prefab { get; protected set; }
        public string DefaultPrefab { get; protected set; }
        public string InHandPrefab { get; protected set; }
        public string GroundPlacementPrefab { get; protected set; }
        public string GroundPlacementTemplatePrefab { get; protected set; }
        public bool OneHandWeapon { get; protected set; }

        public float EnergyOfBurning { get; protected set; }
        public float TimeOfBurning { get; protected set; }
        public float EnergyToCook { get; protected set; }
        public Dictionary<ItemBase, int> CookingResult { get; protected set; }
        public List<ItemConverterType> ItemConverterTypes { get; protected set; }

        public bool IsEmptyPacking { get; protected set; }
        public bool IsFullPacking { get; protected set; }
        public string PackingItem { get; protected set; }

        public int MaxMagazine { get; protected set; }
        public int CurrentMagazine { get; set; }
        public float AttackTime { get; protected set; }
        public string ShootSound { get; protected set; }
        public string DrySound { get; protected set; }
        public string ReloadSound { get; protected set; }

        /// <summary>
        /// Defaults for the name "Oil Lamp": LocalizedName "Oil Lamp", Description "Oil
        /// Lamp_description", IconSprite "OilLamp". LocalizedType is the category's enum name, for
        /// example "Decor".
        /// </summary>
        protected ItemBase(string name, ItemCategory category)
        {
            Name = name;
            Category = category;
            LocalizedName = name;
            Description = name + "_description";
            LocalizedType = category.ToString();
            IconSprite = name.Replace(" ", string.Empty);
            DefaultPrefab = "Prefabs/WorldItems/DefaultItem";
            Durability = -1;
            CurrentDurability = -1;
            // Items stack unless a subclass clears this flag, as CameraItem and HuskiesItem do.
            IsStackable = true;
            Recipe = new Dictionary<ItemBase, int>();
            MiningTypes = new List<CraftResourceType>();
            ItemConverterTypes = new List<ItemConverterType>();
        }

        /// <summary>
        /// A saved wear level, or -1 for a new item that starts at full durability.
        /// </summary>
        protected void SetDurability(int durability, int currentDurability)
        {
            Durability = durability;
            // Example: SetDurability(600, -1) gives 600 of 600, while SetDurability(600, 250)
            // keeps a saved 250 of 600.
            CurrentDurability = currentDurability == -1 ? durability : currentDurability;
        }

        protected void SetGroundPlacement(string name)
        {
            // Both paths use the same name; for example, "Bed" gives Prefabs/GroundItems/Bed and
            // Prefabs/GroundItems/Templates/Bed. Items that never call this method keep both paths
            // null.
            GroundPlacementPrefab = "Prefabs/GroundItems/" + name;
            GroundPlacementTemplatePrefab = "Prefabs/GroundItems/Templates/" + name;
        }
    }
}
