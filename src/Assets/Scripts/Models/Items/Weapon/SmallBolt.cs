/*
 * Defines the Ammo-category item "SmallBolt" with CraftTime 3, crafted from one WoodResource and
 * one MetalFragment.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class SmallBolt : EquipmentItem
    {
        public SmallBolt() : base("SmallBolt", ItemCategory.Ammo)
        {
            CraftTime = 3;
            Recipe.Add(new WoodResource(), 1);
            Recipe.Add(new MetalFragment(), 1);
        }
    }
}
