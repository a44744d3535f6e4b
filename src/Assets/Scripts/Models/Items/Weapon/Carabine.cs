/*
 * Defines a non-stackable firearm registered as "Carbine", with maximum durability 300, 60 damage,
 * a 5-round magazine and AttackTime 1.2, crafted in CraftTime 90 from 80 MetalFragment and 10
 * WoodResource.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Carabine : ItemBase
    {
        public Carabine(int currentDurability = -1) : base("Carbine", ItemCategory.Weapon)
        {
            SetDurability(300, currentDurability);
            IsStackable = false;
            DamagePoints = 60;
            InHandPrefab = "Prefabs/InHands/Carbine";
            MaxMagazine = 5;
            AttackTime = 1.2f;
            ShootSound = "carbine_shoot";
            DrySound = "colt_dry";
            ReloadSound = "carbine_reload";
            CraftTime = 90;
            Recipe.Add(new MetalFragment(), 80);
            Recipe.Add(new WoodResource(), 10);
        }
    }
}
