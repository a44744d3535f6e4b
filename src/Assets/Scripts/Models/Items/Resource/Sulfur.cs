/*
 * Resource with base defaults, obtained by cooking sulfur ore.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Sulfur : ItemBase
    {
        public Sulfur() : base("Sulfur", ItemCategory.Resource)
        {
        }
    }
}
