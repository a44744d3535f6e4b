/*
 * Common consumable with HungerEffect 8 and MoodEffect 2, cooked from a Seed or a Sunflower.
 */
namespace Assets.Scripts.Models.Items.Seedling.Sunflower
{
    public class GrilledSeed : ConsumableItem
    {
        public GrilledSeed() : base("GrilledSeed", ItemCategory.Common)
        {
            HungerEffect = 8;
            MoodEffect = 2;
        }
    }
}
