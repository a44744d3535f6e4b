/*
 * Ceiling part named "Wood Ceiling" that snaps to the centre; crafted from 10 WoodPlankItem,
 * CraftTime 20.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class WoodCeiling : ConstructionItem
    {
        public WoodCeiling() : base("Wood Ceiling", ConstructionObjectType.Ceiling, "WoodCeiling")
        {
            CraftTime = 20;
            Recipe.Add(new WoodPlankItem(), 10);
        }
    }
}
