/*
 * Defines the Tool "Small Stone Hatchet": non-stackable and one-handed, with maximum durability 50
 * and 8 damage, mining only Wood at GetResourceFactor 0.5, half the Stone Hatchet's; it is crafted
 * in CraftTime 10 from 2 WoodResource and 3 StoneResource.
 */
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class SmallStoneHatchet : ItemBase
    {
        public SmallStoneHatchet(int currentDurability = -1) : base("Small Stone Hatchet", ItemCategory.Tool)
        {
            SetDurability(50, currentDurability);
            IsStackable = false;
            DamagePoints = 8;
            MiningItem = true;
            MiningTypes.Add(CraftResourceType.Wood);
            GetResourceFactor = 0.5f;
            InHandPrefab = "Prefabs/InHands/SmallStoneHatchet";
            OneHandWeapon = true;
            CraftTime = 10;
            Recipe.Add(new WoodResource(), 2);
            Recipe.Add(new StoneResource(), 3);
        }
    }
}
