/*
 * Resource crafted in 5 from 2 sulfur and 1 coal.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class GunPowder : ItemBase
    {
        public GunPowder() : base("GunPowder", ItemCategory.Resource)
        {
            CraftTime = 5;
            Recipe.Add(new Sulfur(), 2);
            Recipe.Add(new Coal(), 1);
        }
    }
}
