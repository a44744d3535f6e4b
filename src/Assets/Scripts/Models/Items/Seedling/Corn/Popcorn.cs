/*
 * Common consumable with HungerEffect 15 and MoodEffect 5.
 */
namespace Assets.Scripts.Models.Items.Seedling.Corn
{
    public class Popcorn : ConsumableItem
    {
        public Popcorn() : base("Popcorn", ItemCategory.Common)
        {
            HungerEffect = 15;
            MoodEffect = 5;
        }
    }
}
