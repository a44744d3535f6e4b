/*
 * Defines the Ammo-category item "StenAmmo" with CraftTime 2, crafted from one MetalFragment and
 * one GunPowder.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class StenAmmo : EquipmentItem
    {
        public StenAmmo() : base("StenAmmo", ItemCategory.Ammo)
        {
            CraftTime = 2;
            Recipe.Add(new MetalFragment(), 1);
            Recipe.Add(new GunPowder(), 1);
        }
    }
}
