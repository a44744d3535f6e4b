/*
 * Ground-placed Decor rug priced 400 and crafted in 30 from 12 cloth, with IconSprite CyrcleRug.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class CyrcleRug : ItemBase
    {
        public CyrcleRug() : base("Cyrcle Rug", ItemCategory.Decor)
        {
            SetGroundPlacement("CyrcleRug");
            ShopPrice = 400;
            CraftTime = 30;
            Recipe.Add(new Cloth(), 12);
        }
    }
}
