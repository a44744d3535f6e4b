namespace Assets.Scripts.Models.Items.Recipes.Rugs
{
    /// <summary>
    /// Using it teaches the craft of RecipeItem.
    /// </summary>
    public class Recipe : ItemBase
    {
        public ItemBase RecipeItem { get; protected set; }

        protected Recipe(string name, ItemBase recipeItem, int shopPrice) : base(name, ItemCategory.Common)
        {
            RecipeItem = recipeItem;
            ShopPrice = shopPrice;
            Usable = true;
        }
    }
}
