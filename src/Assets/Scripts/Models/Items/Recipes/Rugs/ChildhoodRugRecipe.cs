/*
 * Usable recipe priced 250 in the shop whose RecipeItem is a new ChildhoodRug.
 */
using Assets.Scripts.Models.Items.Interior.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class ChildhoodRugRecipe : Recipe
    {
        public ChildhoodRugRecipe() : base("Childhood Rug Recipe", new ChildhoodRug(), 250)
        {
        }
    }
}
