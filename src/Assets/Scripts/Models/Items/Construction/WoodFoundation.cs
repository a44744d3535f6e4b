/*
 * Foundation part named "Wood Foundation" with one centre snap point; costs 20 WoodPlankItem,
 * CraftTime 30.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class WoodFoundation : ConstructionItem
    {
        public WoodFoundation() : base("Wood Foundation", ConstructionObjectType.Foundation, "WoodFoundation")
        {
            CraftTime = 30;
            Recipe.Add(new WoodPlankItem(), 20);
        }
    }
}
