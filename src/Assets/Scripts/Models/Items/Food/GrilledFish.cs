/*
 * The cooked result of Fish, named "FishGrilled"; it adds 25 to hunger and 5 to health.
 */
namespace Assets.Scripts.Models.Items.Food
{
    public class GrilledFish : ConsumableItem
    {
        public GrilledFish() : base("FishGrilled", ItemCategory.Common)
        {
            HungerEffect = 25;
            HealthEffect = 5;
        }
    }
}
