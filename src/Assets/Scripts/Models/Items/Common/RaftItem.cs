/*
 * Set for ground placement as "Raft"; crafted from 50 wood and 10 Rope with a CraftTime of 120.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class RaftItem : ItemBase
    {
        public RaftItem() : base("Raft", ItemCategory.Common)
        {
            SetGroundPlacement("Raft");
            CraftTime = 120;
            Recipe.Add(new WoodResource(), 50);
            Recipe.Add(new Rope(), 10);
        }
    }
}
