global using EnumConstructionItemType = Assets.Scripts.Models.Items.ConstructionObjectType;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Kind of building part, also what a placer in a foundation accepts. The code names it
    /// EnumConstructionItemType too.
    /// </summary>
    public enum ConstructionObjectType
    {
        Foundation,
        Wall,
        Ceiling,
        Stairs,
        Pillar
    }
}
