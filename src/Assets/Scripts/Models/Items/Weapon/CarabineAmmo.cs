/*
 * Defines the Ammo-category item "CarbineAmmo" with CraftTime 2, crafted from two MetalFragment
 * and two GunPowder, which is double the other cartridges' recipe.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class CarabineAmmo : EquipmentItem
    {
        public CarabineAmmo() : base("CarbineAmmo", ItemCategory.Ammo)
        {
            CraftTime = 2;
            Recipe.Add(new MetalFragment(), 2);
            Recipe.Add(new GunPowder(), 2);
        }
    }
}
