/*
 * Usable recipe sold for 300 in the shop, with a new DinnerDeskItem as its RecipeItem.
 */
using Assets.Scripts.Models.Items.Interior.Furniture;
using Assets.Scripts.Models.Items.Recipes.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class DinnerDeskRecipe : Recipe
    {
        public DinnerDeskRecipe() : base("Dinner Desk Recipe", new DinnerDeskItem(), 300)
        {
        }
    }
}
