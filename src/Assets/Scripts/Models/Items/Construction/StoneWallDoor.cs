/*
 * Wall part with the usual four edge snap points that also carries the StoneDoor additional
 * prefab; 12 CobblestoneItem, CraftTime 25.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class StoneWallDoor : ConstructionItem
    {
        public StoneWallDoor() : base("Stone Wall Door", ConstructionObjectType.Wall, "StoneWallDoor")
        {
            AdditionalItemPrefab = "Prefabs/Constructions/Additional/StoneDoor";
            CraftTime = 25;
            Recipe.Add(new CobblestoneItem(), 12);
        }
    }
}
