/*
 * Defines the Ammo-category item "Mp44Ammo" with CraftTime 2, crafted from one MetalFragment and
 * one GunPowder.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Mp44Ammo : EquipmentItem
    {
        public Mp44Ammo() : base("Mp44Ammo", ItemCategory.Ammo)
        {
            CraftTime = 2;
            Recipe.Add(new MetalFragment(), 1);
            Recipe.Add(new GunPowder(), 1);
        }
    }
}
