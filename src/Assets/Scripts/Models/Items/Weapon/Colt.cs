/*
 * Defines a non-stackable one-handed pistol with maximum durability 300, 35 damage, a 7-round
 * magazine, AttackTime 0.5 and the colt_ sound keys, crafted in CraftTime 60 from 50 MetalFragment
 * and 5 WoodResource.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Colt : ItemBase
    {
        public Colt(int currentDurability = -1) : base("Colt", ItemCategory.Weapon)
        {
            SetDurability(300, currentDurability);
            IsStackable = false;
            DamagePoints = 35;
            InHandPrefab = "Prefabs/InHands/Colt";
            OneHandWeapon = true;
            MaxMagazine = 7;
            AttackTime = 0.5f;
            ShootSound = "colt_shoot";
            DrySound = "colt_dry";
            ReloadSound = "colt_reload";
            CraftTime = 60;
            Recipe.Add(new MetalFragment(), 50);
            Recipe.Add(new WoodResource(), 5);
        }
    }
}
