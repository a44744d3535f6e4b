/*
 * Usable recipe priced 200 in the shop whose RecipeItem is a new SheepRug.
 */
using Assets.Scripts.Models.Items.Interior.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class SheepRugRecipe : Recipe
    {
        public SheepRugRecipe() : base("Sheep Rug Recipe", new SheepRug(), 200)
        {
        }
    }
}
