/*
 * Foundation part named "Stone Foundation" with one centre snap point; costs 20 CobblestoneItem,
 * CraftTime 30.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
    public class StoneFoundation : ConstructionItem
    {
        public StoneFoundation() : base("Stone Foundation", ConstructionObjectType.Foundation, "StoneFoundation")
        {
            CraftTime = 30;
            Recipe.Add(new CobblestoneItem(), 20);
        }
    }
}
