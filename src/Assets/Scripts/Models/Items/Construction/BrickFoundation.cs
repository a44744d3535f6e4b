/*
 * Foundation part with one snap point at the centre (2,0,2); crafted from 20 Brick with a
 * CraftTime of 30.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class BrickFoundation : ConstructionItem
    {
        public BrickFoundation() : base("BrickFoundation", ConstructionObjectType.Foundation, "BrickFoundation")
        {
            CraftTime = 30;
            Recipe.Add(new Brick(), 20);
        }
    }
}
