/*
 * The only Pillar part here, so it snaps to the four square corners; costs 5 WoodPlankItem,
 * CraftTime 10.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class WoodPillar : ConstructionItem
    {
        public WoodPillar() : base("Wood Pillar", ConstructionObjectType.Pillar, "WoodPillar")
        {
            CraftTime = 10;
            Recipe.Add(new WoodPlankItem(), 5);
        }
    }
}
