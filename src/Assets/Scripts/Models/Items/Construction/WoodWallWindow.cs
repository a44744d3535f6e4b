/*
 * Wall part with the usual four edge snap points that also carries the WoodWindow additional
 * prefab; 10 WoodPlankItem, CraftTime 25.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class WoodWallWindow : ConstructionItem
    {
        public WoodWallWindow() : base("Wood Wall Window", ConstructionObjectType.Wall, "WoodWallWindow")
        {
            AdditionalItemPrefab = "Prefabs/Constructions/Additional/WoodWindow";
            CraftTime = 25;
            Recipe.Add(new WoodPlankItem(), 10);
        }
    }
}
