/*
 * Resource with base defaults, produced by cooking metal ore.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class MetalFragment : ItemBase
    {
        public MetalFragment() : base("MetalFragment", ItemCategory.Resource)
        {
        }
    }
}
