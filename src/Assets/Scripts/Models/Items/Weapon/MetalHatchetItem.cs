/*
 * Defines the Tool "Metal Hatchet": non-stackable and one-handed, with maximum durability 200 and
 * 20 damage, mining only Wood at GetResourceFactor 2, which is twice Stone Hatchet's 1 and four
 * times Small Stone Hatchet's 0.5; it is crafted in CraftTime 30 from 5 WoodResource and 20
 * MetalFragment.
 */
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class MetalHatchetItem : ItemBase
    {
        public MetalHatchetItem(int currentDurability = -1) : base("Metal Hatchet", ItemCategory.Tool)
        {
            SetDurability(200, currentDurability);
            IsStackable = false;
            DamagePoints = 20;
            MiningItem = true;
            MiningTypes.Add(CraftResourceType.Wood);
            GetResourceFactor = 2f;
            InHandPrefab = "Prefabs/InHands/MetalHatchet";
            OneHandWeapon = true;
            CraftTime = 30;
            Recipe.Add(new WoodResource(), 5);
            Recipe.Add(new MetalFragment(), 20);
        }
    }
}
