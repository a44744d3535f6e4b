/*
 * Ceiling part that snaps to the build square's centre (2,0,2); crafted from 10 Brick with a
 * CraftTime of 20.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class BrickCeiling : ConstructionItem
    {
        public BrickCeiling() : base("BrickCeiling", ConstructionObjectType.Ceiling, "BrickCeiling")
        {
            CraftTime = 20;
            Recipe.Add(new Brick(), 10);
        }
    }
}
