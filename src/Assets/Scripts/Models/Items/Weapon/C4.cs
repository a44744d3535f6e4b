/*
 * Defines C4 as a Weapon with 500 damage, shop price 500 and CraftTime 60, crafted from 20
 * MetalFragment, 50 GunPowder and 5 Cloth; it sets no durability or stackability.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class C4 : ItemBase
    {
        public C4() : base("C4", ItemCategory.Weapon)
        {
            DamagePoints = 500;
            InHandPrefab = "Prefabs/InHands/C4";
            ShopPrice = 500;
            CraftTime = 60;
            Recipe.Add(new MetalFragment(), 20);
            Recipe.Add(new GunPowder(), 50);
            Recipe.Add(new Cloth(), 5);
        }
    }
}
