/*
 * Usable recipe priced 200 in the shop whose RecipeItem is a new CoffeeRug.
 */
using Assets.Scripts.Models.Items.Interior.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class CoffeeRugRecipe : Recipe
    {
        public CoffeeRugRecipe() : base("Coffee Rug Recipe", new CoffeeRug(), 200)
        {
        }
    }
}
