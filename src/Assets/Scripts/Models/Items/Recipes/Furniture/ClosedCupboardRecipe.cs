/*
 * Usable recipe priced 300 in the shop whose RecipeItem is a freshly built ClosedCupboardItem.
 */
using Assets.Scripts.Models.Items.Interior.Furniture;
using Assets.Scripts.Models.Items.Recipes.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class ClosedCupboardRecipe : Recipe
    {
        public ClosedCupboardRecipe() : base("Closed Cupboard Recipe", new ClosedCupboardItem(), 300)
        {
        }
    }
}
