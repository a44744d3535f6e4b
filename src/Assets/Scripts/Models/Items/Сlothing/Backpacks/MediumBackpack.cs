/*
 * Defines the Medium backpack type, crafted in CraftTime 60 from 10 Leather, 5 Rope and 10 Cloth;
 * its non-stackability comes from BackpackBase.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing.Backpacks
{
    public class MediumBackpack : BackpackBase
    {
        public MediumBackpack() : base("MediumBackpack", BackpackType.Medium)
        {
            CraftTime = 60;
            Recipe.Add(new Leather(), 10);
            Recipe.Add(new Rope(), 5);
            Recipe.Add(new Cloth(), 10);
        }
    }
}
