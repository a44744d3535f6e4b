/*
 * Usable recipe priced 250 in the shop whose RecipeItem is a new TraditionalRug.
 */
using Assets.Scripts.Models.Items.Interior.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class TraditionalRugRecipe : Recipe
    {
        public TraditionalRugRecipe() : base("Traditional Rug Recipe", new TraditionalRug(), 250)
        {
        }
    }
}
