/*
 * Usable recipe priced 200 in the shop whose RecipeItem is a new CyrcleRug.
 */
using Assets.Scripts.Models.Items.Interior.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class CyrcleRugRecipe : Recipe
    {
        public CyrcleRugRecipe() : base("Cyrcle Rug Recipe", new CyrcleRug(), 200)
        {
        }
    }
}
