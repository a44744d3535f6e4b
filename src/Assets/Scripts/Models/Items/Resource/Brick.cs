/*
 * Resource item with only base defaults; cooking clay in a furnace yields it.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Brick : ItemBase
    {
        public Brick() : base("Brick", ItemCategory.Resource)
        {
        }
    }
}
