/*
 * Adds 15 to thirst and 5 to hunger; no recipe is added.
 */
namespace Assets.Scripts.Models.Items.Food
{
    public class Coconut : ConsumableItem
    {
        public Coconut() : base("Coconut", ItemCategory.Common)
        {
            ThirstEffect = 15;
            HungerEffect = 5;
        }
    }
}
