/*
 * Resource with base defaults, produced by cooking titanium ore.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Titanium : ItemBase
    {
        public Titanium() : base("Titanium", ItemCategory.Resource)
        {
        }
    }
}
