/*
 * Usable recipe priced 200 in the shop whose RecipeItem is a new ZebraRug.
 */
using Assets.Scripts.Models.Items.Interior.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class ZebraRugRecipe : Recipe
    {
        public ZebraRugRecipe() : base("ZebraRugRecipe", new ZebraRug(), 200)
        {
        }
    }
}
