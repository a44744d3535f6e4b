/*
 * Usable recipe priced 200 in the shop whose RecipeItem is a new MetalHatchetItem.
 */
using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class MetalHatchetRecipe : Recipe
    {
        public MetalHatchetRecipe() : base("MetalHatchetRecipe", new MetalHatchetItem(), 200)
        {
        }
    }
}
