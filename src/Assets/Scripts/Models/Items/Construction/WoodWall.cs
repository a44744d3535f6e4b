/*
 * Wall part named "Wood Wall" with four edge snap points; 10 WoodPlankItem, CraftTime 20.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class WoodWall : ConstructionItem
    {
        public WoodWall() : base("Wood Wall", ConstructionObjectType.Wall, "WoodWall")
        {
            CraftTime = 20;
            Recipe.Add(new WoodPlankItem(), 10);
        }
    }
}
