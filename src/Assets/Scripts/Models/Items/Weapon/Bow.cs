/*
 * Defines a non-stackable Weapon with maximum durability 100, 30 damage and CraftTime 20, crafted
 * from 10 WoodResource and 2 Rope; OneHandWeapon and ShopPrice are not set here.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Bow : ItemBase
    {
        public Bow(int currentDurability = -1) : base("Bow", ItemCategory.Weapon)
        {
            SetDurability(100, currentDurability);
            IsStackable = false;
            DamagePoints = 30;
            InHandPrefab = "Prefabs/InHands/Bow";
            CraftTime = 20;
            Recipe.Add(new WoodResource(), 10);
            Recipe.Add(new Rope(), 2);
        }
    }
}
