/*
 * Adds 5 to hunger and 3 to thirst; no recipe is added.
 */
namespace Assets.Scripts.Models.Items.Food
{
    public class Berry : ConsumableItem
    {
        public Berry() : base("Berry", ItemCategory.Common)
        {
            HungerEffect = 5;
            ThirstEffect = 3;
        }
    }
}
