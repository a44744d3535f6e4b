/*
 * Defines Crowbar in the Tool category rather than Weapon: non-stackable, one-handed, with maximum
 * durability 200, 18 damage and CraftTime 20, crafted from 20 MetalFragment.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Crowbar : ItemBase
    {
        public Crowbar(int currentDurability = -1) : base("Crowbar", ItemCategory.Tool)
        {
            SetDurability(200, currentDurability);
            IsStackable = false;
            DamagePoints = 18;
            InHandPrefab = "Prefabs/InHands/Crowbar";
            OneHandWeapon = true;
            CraftTime = 20;
            Recipe.Add(new MetalFragment(), 20);
        }
    }
}
