/*
 * No recipe entries are added here; using it adds 20 to health and 5 to mood.
 */
namespace Assets.Scripts.Models.Items.Common
{
    public class Meds : ConsumableItem
    {
        public Meds() : base("Meds", ItemCategory.Common)
        {
            HealthEffect = 20;
            MoodEffect = 5;
        }
    }
}
