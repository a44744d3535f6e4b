/*
 * Common-category consumable whose constructor sets only HungerEffect, to 5.
 */
namespace Assets.Scripts.Models.Items.Food
{
    public class Mushroom : ConsumableItem
    {
        public Mushroom() : base("Mushroom", ItemCategory.Common)
        {
            HungerEffect = 5;
        }
    }
}
