/*
 * Resource with base defaults, used in rug and furniture recipes.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Cloth : ItemBase
    {
        public Cloth() : base("Cloth", ItemCategory.Resource)
        {
        }
    }
}
