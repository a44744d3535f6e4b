/*
 * Defines Grenade as a Weapon with 100 damage, a magazine of 1, AttackTime 2 and shoot sound
 * "start_grenade", crafted in CraftTime 30 from 10 MetalFragment and 10 GunPowder; no durability
 * is set.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Grenade : ItemBase
    {
        public Grenade() : base("Grenade", ItemCategory.Weapon)
        {
            DamagePoints = 100;
            InHandPrefab = "Prefabs/InHands/Grenade";
            MaxMagazine = 1;
            AttackTime = 2f;
            ShootSound = "start_grenade";
            CraftTime = 30;
            Recipe.Add(new MetalFragment(), 10);
            Recipe.Add(new GunPowder(), 10);
        }
    }
}
