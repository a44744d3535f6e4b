/*
 * Wall part with the usual four edge snap points that also carries the StoneWindow additional
 * prefab; 10 CobblestoneItem, CraftTime 25.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class StoneWallWindow : ConstructionItem
    {
        public StoneWallWindow() : base("StoneWallWindow", ConstructionObjectType.Wall, "StoneWallWindow")
        {
            AdditionalItemPrefab = "Prefabs/Constructions/Additional/StoneWindow";
            CraftTime = 25;
            Recipe.Add(new CobblestoneItem(), 10);
        }
    }
}
