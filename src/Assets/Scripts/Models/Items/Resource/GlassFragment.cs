/*
 * Resource with base defaults, produced by cooking sand in a furnace.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class GlassFragment : ItemBase
    {
        public GlassFragment() : base("GlassFragment", ItemCategory.Resource)
        {
        }
    }
}
