/*
 * Defines a non-stackable Weapon with maximum durability 400, 30 damage, a 30-round magazine and
 * AttackTime 0.12, the shortest among these firearms, crafted in CraftTime 120 from 120
 * MetalFragment and 10 WoodResource.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Mp44 : ItemBase
    {
        public Mp44(int currentDurability = -1) : base("Mp44", ItemCategory.Weapon)
        {
            SetDurability(400, currentDurability);
            IsStackable = false;
            DamagePoints = 30;
            InHandPrefab = "Prefabs/InHands/Mp44";
            MaxMagazine = 30;
            AttackTime = 0.12f;
            ShootSound = "mp44_fire_one";
            DrySound = "colt_dry";
            ReloadSound = "carbine_reload";
            CraftTime = 120;
            Recipe.Add(new MetalFragment(), 120);
            Recipe.Add(new WoodResource(), 10);
        }
    }
}
