/*
 * Wall part with the usual four edge snap points that also carries the WoodDoor additional prefab;
 * 12 WoodPlankItem, CraftTime 25.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class WoodWallDoor : ConstructionItem
    {
        public WoodWallDoor() : base("Wood Wall Door", ConstructionObjectType.Wall, "WoodWallDoor")
        {
            AdditionalItemPrefab = "Prefabs/Constructions/Additional/WoodDoor";
            CraftTime = 25;
            Recipe.Add(new WoodPlankItem(), 12);
        }
    }
}
