/*
 * Resource with base defaults; five of them craft one Rope.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Fiber : ItemBase
    {
        public Fiber() : base("Fiber", ItemCategory.Resource)
        {
        }
    }
}
