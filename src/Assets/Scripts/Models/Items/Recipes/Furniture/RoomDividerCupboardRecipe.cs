/*
 * Usable recipe priced 300 whose RecipeItem is a RoomDividerCupboardItem; its Name key is "Room
 * Devider Recipe".
 */
using Assets.Scripts.Models.Items.Interior.Furniture;
using Assets.Scripts.Models.Items.Recipes.Rugs;

namespace Assets.Scripts.Models.Items.Recipes.Furniture
{
    public class RoomDividerCupboardRecipe : Recipe
    {
        public RoomDividerCupboardRecipe() : base("Room Devider Recipe", new RoomDividerCupboardItem(), 300)
        {
        }
    }
}
