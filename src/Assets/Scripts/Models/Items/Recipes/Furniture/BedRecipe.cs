/*
 * Usable Common-category recipe, priced 200 in the shop, whose RecipeItem is a new BedItem.
 */
using Assets.Scripts.Models.Items.Interior.Furniture;
using Assets.Scripts.Models.Items.Recipes.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class BedRecipe : Recipe
    {
        public BedRecipe() : base("Bed Recipe", new BedItem(), 200)
        {
        }
    }
}
