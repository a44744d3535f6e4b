/*
 * Usable recipe priced 100 whose RecipeItem is a new HammerItem.
 */
using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class HammerRecipe : Recipe
    {
        public HammerRecipe() : base("Hammer Recipe", new HammerItem(), 100)
        {
        }
    }
}
