/*
 * Usable recipe priced 200 in the shop whose RecipeItem is a new SquareRug.
 */
using Assets.Scripts.Models.Items.Interior.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class SquareRugRecipe : Recipe
    {
        public SquareRugRecipe() : base("Square Rug Recipe", new SquareRug(), 200)
        {
        }
    }
}
