/*
 * Usable recipe priced 200 whose RecipeItem is a new Wilson.
 */
using Assets.Scripts.Models.Items.Interior;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class WilsonRecipe : Recipe
    {
        public WilsonRecipe() : base("Wilson Recipe", new Wilson(), 200)
        {
        }
    }
}
