/*
 * Usable recipe priced 200 in the shop whose RecipeItem is a new SledgehammerItem.
 */
using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    public class SledgehammerRecipe : Recipe
    {
        public SledgehammerRecipe() : base("Sledgehammer Recipe", new SledgehammerItem(), 200)
        {
        }
    }
}
