/*
 * Defines a non-stackable Weapon whose item name and prefab path both use the spelling
 * "SmallCorssbow", with maximum durability 120, 40 damage and CraftTime 40, crafted from 15
 * WoodResource, 10 MetalFragment and 3 Rope.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class SmallCrossbow : ItemBase
    {
        public SmallCrossbow(int currentDurability = -1) : base("SmallCorssbow", ItemCategory.Weapon)
        {
            SetDurability(120, currentDurability);
            IsStackable = false;
            DamagePoints = 40;
            InHandPrefab = "Prefabs/InHands/SmallCorssbow";
            CraftTime = 40;
            Recipe.Add(new WoodResource(), 15);
            Recipe.Add(new MetalFragment(), 10);
            Recipe.Add(new Rope(), 3);
        }
    }
}
