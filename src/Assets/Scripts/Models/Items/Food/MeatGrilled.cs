/*
 * Common-category consumable whose constructor sets HungerEffect to 30 and HealthEffect to 5.
 */
namespace Assets.Scripts.Models.Items.Food
{
    public class MeatGrilled : ConsumableItem
    {
        public MeatGrilled() : base("Meat Grilled", ItemCategory.Common)
        {
            HungerEffect = 30;
            HealthEffect = 5;
        }
    }
}
