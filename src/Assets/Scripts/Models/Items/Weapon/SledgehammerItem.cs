/*
 * Defines the Tool "Sledgehammer": non-stackable, with maximum durability 250 and 30 damage,
 * mining only Stone at GetResourceFactor 1.5, between StonePick's 1 and Pick's 2; it is crafted in
 * CraftTime 45 from 10 WoodResource and 40 MetalFragment.
 */
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class SledgehammerItem : ItemBase
    {
        public SledgehammerItem(int currentDurability = -1) : base("Sledgehammer", ItemCategory.Tool)
        {
            SetDurability(250, currentDurability);
            IsStackable = false;
            DamagePoints = 30;
            MiningItem = true;
            MiningTypes.Add(CraftResourceType.Stone);
            GetResourceFactor = 1.5f;
            InHandPrefab = "Prefabs/InHands/Sledgehammer";
            CraftTime = 45;
            Recipe.Add(new WoodResource(), 10);
            Recipe.Add(new MetalFragment(), 40);
        }
    }
}
