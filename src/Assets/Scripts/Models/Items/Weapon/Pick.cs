/*
 * Defines the Tool "Pick": non-stackable, with maximum durability 200 and 15 damage, mining six
 * resource types at GetResourceFactor 2; it is crafted in CraftTime 30 from 5 WoodResource and 25
 * MetalFragment.
 */
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Pick : ItemBase
    {
        public Pick(int currentDurability = -1) : base("Pick", ItemCategory.Tool)
        {
            SetDurability(200, currentDurability);
            IsStackable = false;
            DamagePoints = 15;
            MiningItem = true;
            MiningTypes.Add(CraftResourceType.Stone);
            MiningTypes.Add(CraftResourceType.MetalOre);
            MiningTypes.Add(CraftResourceType.SulfurOre);
            MiningTypes.Add(CraftResourceType.Sand);
            MiningTypes.Add(CraftResourceType.Clay);
            // Of the two picks here, only this one lists TitaniumOre; StonePick has the other five
            // types.
            MiningTypes.Add(CraftResourceType.TitaniumOre);
            GetResourceFactor = 2f;
            InHandPrefab = "Prefabs/InHands/Pick";
            CraftTime = 30;
            Recipe.Add(new WoodResource(), 5);
            Recipe.Add(new MetalFragment(), 25);
        }
    }
}
