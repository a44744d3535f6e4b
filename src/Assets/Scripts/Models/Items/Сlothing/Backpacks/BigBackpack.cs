/*
 * Defines the Big backpack type, crafted in CraftTime 90 from 20 Leather, 10 Rope and 20 Cloth,
 * which is exactly twice each MediumBackpack ingredient.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Сlothing.Backpacks
{
    public class BigBackpack : BackpackBase
    {
        public BigBackpack() : base("BigBackpack", BackpackType.Big)
        {
            CraftTime = 90;
            Recipe.Add(new Leather(), 20);
            Recipe.Add(new Rope(), 10);
            Recipe.Add(new Cloth(), 20);
        }
    }
}
