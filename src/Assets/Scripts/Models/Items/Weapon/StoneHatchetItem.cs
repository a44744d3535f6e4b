/*
 * Defines the Tool "Stone Hatchet": non-stackable and one-handed, with maximum durability 80 and
 * 12 damage, mining only Wood at GetResourceFactor 1; it is crafted in CraftTime 15 from 5
 * WoodResource and 10 StoneResource.
 */
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class StoneHatchetItem : ItemBase
    {
        public StoneHatchetItem(int currentDurability = -1) : base("Stone Hatchet", ItemCategory.Tool)
        {
            SetDurability(80, currentDurability);
            IsStackable = false;
            DamagePoints = 12;
            MiningItem = true;
            MiningTypes.Add(CraftResourceType.Wood);
            GetResourceFactor = 1f;
            InHandPrefab = "Prefabs/InHands/StoneHatchet";
            OneHandWeapon = true;
            CraftTime = 15;
            Recipe.Add(new WoodResource(), 5);
            Recipe.Add(new StoneResource(), 10);
        }
    }
}
