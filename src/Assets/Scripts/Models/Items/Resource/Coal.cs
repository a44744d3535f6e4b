/*
 * Resource with base defaults; the GunPowder recipe takes one Coal.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Coal : ItemBase
    {
        public Coal() : base("Coal", ItemCategory.Resource)
        {
        }
    }
}
