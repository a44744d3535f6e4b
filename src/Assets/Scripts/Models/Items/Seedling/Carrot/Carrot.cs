/*
 * Common consumable with HungerEffect 10 and HealthEffect 2.
 */
namespace Assets.Scripts.Models.Items.Seedling.Carrot
{
    public class Carrot : ConsumableItem
    {
        public Carrot() : base("Carrot", ItemCategory.Common)
        {
            HungerEffect = 10;
            HealthEffect = 2;
        }
    }
}
