/*
 * Usable recipe sold for 300 in the shop, with a new OfficeDeskItem as its RecipeItem.
 */
using Assets.Scripts.Models.Items.Interior.Furniture;
using Assets.Scripts.Models.Items.Recipes.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class OfficeDeskRecipe : Recipe
    {
        public OfficeDeskRecipe() : base("Office Desk Recipe", new OfficeDeskItem(), 300)
        {
        }
    }
}
