/*
 * Defines the ammo item registered as "ColtAmmoTitanium" in the Ammo category, with CraftTime 3
 * and a recipe of one Titanium and one GunPowder.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Ammo45ACPTitanium : EquipmentItem
    {
        public Ammo45ACPTitanium() : base("ColtAmmoTitanium", ItemCategory.Ammo)
        {
            CraftTime = 3;
            Recipe.Add(new Titanium(), 1);
            Recipe.Add(new GunPowder(), 1);
        }
    }
}
