/*
 * Common consumable with HungerEffect 5 and a negative HealthEffect of -20.
 */
namespace Assets.Scripts.Models.Items.Food
{
    public class Toadstool : ConsumableItem
    {
        public Toadstool() : base("Toadstool", ItemCategory.Common)
        {
            HungerEffect = 5;
            HealthEffect = -20;
        }
    }
}
