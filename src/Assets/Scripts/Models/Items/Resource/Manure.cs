/*
 * Resource item that sets nothing beyond the base defaults.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Manure : ItemBase
    {
        public Manure() : base("Manure", ItemCategory.Resource)
        {
        }
    }
}
