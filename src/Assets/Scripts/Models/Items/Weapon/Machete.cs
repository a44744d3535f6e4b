/*
 * Defines a non-stackable one-handed Weapon that also mines, with maximum durability 150, 25
 * damage, and Fiber as its only mining type at GetResourceFactor 1; it is crafted in CraftTime 20
 * from 2 WoodResource and 15 MetalFragment.
 */
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Machete : ItemBase
    {
        public Machete(int currentDurability = -1) : base("Machete", ItemCategory.Weapon)
        {
            SetDurability(150, currentDurability);
            IsStackable = false;
            DamagePoints = 25;
            MiningItem = true;
            MiningTypes.Add(CraftResourceType.Fiber);
            GetResourceFactor = 1f;
            InHandPrefab = "Prefabs/InHands/Machete";
            OneHandWeapon = true;
            CraftTime = 20;
            Recipe.Add(new WoodResource(), 2);
            Recipe.Add(new MetalFragment(), 15);
        }
    }
}
