/*
 * Resource with base defaults, used in several rug recipes and in Wilson.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Leather : ItemBase
    {
        public Leather() : base("Leather", ItemCategory.Resource)
        {
        }
    }
}
