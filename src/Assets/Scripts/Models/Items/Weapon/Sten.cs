/*
 * Defines a non-stackable Weapon with maximum durability 400, 25 damage, a 32-round magazine,
 * AttackTime 0.15 and shoot sound "mp44_fire_two", crafted in CraftTime 120 from 100 MetalFragment
 * and 5 WoodResource.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Sten : ItemBase
    {
        public Sten(int currentDurability = -1) : base("Sten", ItemCategory.Weapon)
        {
            SetDurability(400, currentDurability);
            IsStackable = false;
            DamagePoints = 25;
            InHandPrefab = "Prefabs/InHands/Sten";
            MaxMagazine = 32;
            AttackTime = 0.15f;
            ShootSound = "mp44_fire_two";
            DrySound = "colt_dry";
            ReloadSound = "carbine_reload";
            CraftTime = 120;
            Recipe.Add(new MetalFragment(), 100);
            Recipe.Add(new WoodResource(), 5);
        }
    }
}
