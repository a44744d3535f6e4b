/*
 * Defines a Weapon with 50 damage that is set for ground placement under the key "Tripwire",
 * crafted in CraftTime 20 from 3 Rope and 2 WoodResource; no durability is set.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Tripwire : ItemBase
    {
        public Tripwire() : base("Tripwire", ItemCategory.Weapon)
        {
            DamagePoints = 50;
            SetGroundPlacement("Tripwire");
            CraftTime = 20;
            Recipe.Add(new Rope(), 3);
            Recipe.Add(new WoodResource(), 2);
        }
    }
}
