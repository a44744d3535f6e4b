/*
 * Ceiling part that snaps to the centre (2,0,2); crafted from 10 CobblestoneItem with a CraftTime
 * of 20.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class StoneCeiling : ConstructionItem
    {
        public StoneCeiling() : base("StoneCeiling", ConstructionObjectType.Ceiling, "StoneCeiling")
        {
            CraftTime = 20;
            Recipe.Add(new CobblestoneItem(), 10);
        }
    }
}
