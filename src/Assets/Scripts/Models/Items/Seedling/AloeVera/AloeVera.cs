/*
 * Common consumable that sets only HealthEffect, to 15.
 */
namespace Assets.Scripts.Models.Items.Seedling.AloeVera
{
    public class AloeVera : ConsumableItem
    {
        public AloeVera() : base("AloeVera", ItemCategory.Common)
        {
            HealthEffect = 15;
        }
    }
}
