/*
 * Wall part with the usual four edge snap points that also carries the BrickWindow additional
 * prefab; 10 Brick, CraftTime 25.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class BrickWallWindow : ConstructionItem
    {
        public BrickWallWindow() : base("BrickWallWindow", ConstructionObjectType.Wall, "BrickWallWindow")
        {
            AdditionalItemPrefab = "Prefabs/Constructions/Additional/BrickWindow";
            CraftTime = 25;
            Recipe.Add(new Brick(), 10);
        }
    }
}
