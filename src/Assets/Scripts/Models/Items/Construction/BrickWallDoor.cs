/*
 * Wall part with the usual four edge snap points that also carries the BrickDoor additional
 * prefab; 12 Brick, CraftTime 25.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class BrickWallDoor : ConstructionItem
    {
        public BrickWallDoor() : base("BrickWallDoor", ConstructionObjectType.Wall, "BrickWallDoor")
        {
            AdditionalItemPrefab = "Prefabs/Constructions/Additional/BrickDoor";
            CraftTime = 25;
            Recipe.Add(new Brick(), 12);
        }
    }
}
