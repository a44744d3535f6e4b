/*
 * Defines a non-stackable, one-handed Weapon with maximum durability 100, 15 damage, shop price
 * 150 and CraftTime 20, crafted from 15 MetalFragment.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Bayonet : ItemBase
    {
        public Bayonet(int currentDurability = -1) : base("Bayonet", ItemCategory.Weapon)
        {
            SetDurability(100, currentDurability);
            IsStackable = false;
            DamagePoints = 15;
            InHandPrefab = "Prefabs/InHands/Bayonet";
            OneHandWeapon = true;
            ShopPrice = 150;
            CraftTime = 20;
            Recipe.Add(new MetalFragment(), 15);
        }
    }
}
