/*
 * Defines the Tool registered as "Hammer": non-stackable and one-handed, with maximum durability
 * 150, 10 damage and CraftTime 15, crafted from 5 WoodResource and 5 StoneResource.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class HammerItem : ItemBase
    {
        public HammerItem(int currentDurability = -1) : base("Hammer", ItemCategory.Tool)
        {
            SetDurability(150, currentDurability);
            IsStackable = false;
            DamagePoints = 10;
            InHandPrefab = "Prefabs/InHands/Hammer";
            OneHandWeapon = true;
            CraftTime = 15;
            Recipe.Add(new WoodResource(), 5);
            Recipe.Add(new StoneResource(), 5);
        }
    }
}
