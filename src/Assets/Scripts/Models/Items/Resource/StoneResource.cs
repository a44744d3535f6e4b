/*
 * Resource whose Name and IconSprite are "Stone", not the class name.
 */
namespace Assets.Scripts.Models.Items.Resource
{
    public class StoneResource : ItemBase
    {
        public StoneResource() : base("Stone", ItemCategory.Resource)
        {
        }
    }
}
