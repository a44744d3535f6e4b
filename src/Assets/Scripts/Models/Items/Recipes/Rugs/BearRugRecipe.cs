/*
 * Usable recipe priced 150 whose RecipeItem is a new BearRug.
 */
using Assets.Scripts.Models.Items.Interior.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class BearRugRecipe : Recipe
    {
        public BearRugRecipe() : base("BearRugRecipe", new BearRug(), 150)
        {
        }
    }
}
