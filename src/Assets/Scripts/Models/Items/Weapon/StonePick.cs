/*
 * Defines the Tool "StonePick": non-stackable, with maximum durability 80 and 10 damage, mining
 * five resource types at GetResourceFactor 1; it is crafted in CraftTime 15 from 5 WoodResource
 * and 10 StoneResource.
 */
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class StonePick : ItemBase
    {
        public StonePick(int currentDurability = -1) : base("StonePick", ItemCategory.Tool)
        {
            SetDurability(80, currentDurability);
            IsStackable = false;
            DamagePoints = 10;
            MiningItem = true;
            // This is the same list as Pick without TitaniumOre, at half Pick's GetResourceFactor.
            MiningTypes.Add(CraftResourceType.Stone);
            MiningTypes.Add(CraftResourceType.MetalOre);
            MiningTypes.Add(CraftResourceType.SulfurOre);
            MiningTypes.Add(CraftResourceType.Sand);
            MiningTypes.Add(CraftResourceType.Clay);
            GetResourceFactor = 1f;
            InHandPrefab = "Prefabs/InHands/StonePick";
            CraftTime = 15;
            Recipe.Add(new WoodResource(), 5);
            Recipe.Add(new StoneResource(), 10);
        }
    }
}
