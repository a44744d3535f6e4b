/*
 * Usable recipe priced 150 whose RecipeItem is a new OldRug.
 */
using Assets.Scripts.Models.Items.Interior.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class OldRugRecipe : Recipe
    {
        public OldRugRecipe() : base("OldRugRecipe", new OldRug(), 150)
        {
        }
    }
}
