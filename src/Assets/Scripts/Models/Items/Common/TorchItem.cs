/*
 * Non-stackable one-handed tool with a maximum durability of 200; the optional currentDurability,
 * -1 by default, is passed to SetDurability with that maximum. Crafted from one wood, one Cloth
 * and one Jir, CraftTime 5.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class TorchItem : ItemBase
    {
        public TorchItem(int currentDurability = -1) : base("Torch", ItemCategory.Tool)
        {
            SetDurability(200, currentDurability);
            IsStackable = false;
            InHandPrefab = "Prefabs/InHands/Torch";
            OneHandWeapon = true;
            CraftTime = 5;
            Recipe.Add(new WoodResource(), 1);
            Recipe.Add(new Cloth(), 1);
            Recipe.Add(new Jir(), 1);
        }
    }
}
