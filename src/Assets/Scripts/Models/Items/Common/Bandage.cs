/*
 * Crafted from 3 Cloth with a CraftTime of 5; using it adds 15 to health.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
    public class Bandage : ConsumableItem
    {
        public Bandage() : base("Bandage", ItemCategory.Common)
        {
            HealthEffect = 15;
            CraftTime = 5;
            Recipe.Add(new Cloth(), 3);
        }
    }
}
