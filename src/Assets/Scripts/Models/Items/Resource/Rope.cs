/*
 * Resource crafted in 5 from 5 fiber.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class Rope : ItemBase
    {
        public Rope() : base("Rope", ItemCategory.Resource)
        {
            CraftTime = 5;
            Recipe.Add(new Fiber(), 5);
        }
    }
}
