/*
 * Resource named "Wood Plank", crafted in 2 from 2 wood; its IconSprite is WoodPlank.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class WoodPlankItem : ItemBase
    {
        public WoodPlankItem() : base("Wood Plank", ItemCategory.Resource)
        {
            CraftTime = 2;
            Recipe.Add(new WoodResource(), 2);
        }
    }
}
