/*
 * Resource crafted in 3 from 3 stone; its Name key is Cobblestone.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class CobblestoneItem : ItemBase
    {
        public CobblestoneItem() : base("Cobblestone", ItemCategory.Resource)
        {
            CraftTime = 3;
            Recipe.Add(new StoneResource(), 3);
        }
    }
}
