/*
 * Usable recipe priced 250 in the shop whose RecipeItem is a new ModernRug.
 */
using Assets.Scripts.Models.Items.Interior.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class ModernRugRecipe : Recipe
    {
        public ModernRugRecipe() : base("Modern Rug Recipe", new ModernRug(), 250)
        {
        }
    }
}
