/*
 * Defines a non-stackable one-handed pistol with maximum durability 300, 30 damage, an 8-round
 * magazine and AttackTime 0.4, reusing the Colt's three sound keys, crafted in CraftTime 60 from
 * 40 MetalFragment and 3 WoodResource.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Luger : ItemBase
    {
        public Luger(int currentDurability = -1) : base("Luger", ItemCategory.Weapon)
        {
            SetDurability(300, currentDurability);
            IsStackable = false;
            DamagePoints = 30;
            InHandPrefab = "Prefabs/InHands/Luger";
            OneHandWeapon = true;
            MaxMagazine = 8;
            AttackTime = 0.4f;
            ShootSound = "colt_shoot";
            DrySound = "colt_dry";
            ReloadSound = "colt_reload";
            CraftTime = 60;
            Recipe.Add(new MetalFragment(), 40);
            Recipe.Add(new WoodResource(), 3);
        }
    }
}
