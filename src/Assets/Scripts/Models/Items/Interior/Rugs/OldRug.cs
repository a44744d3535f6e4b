/*
 * Ground-placed Decor rug sold for 300, below the other rugs' 400, and crafted in 30 from 10
 * cloth.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Interior.Rugs
{
    public class OldRug : ItemBase
    {
        public OldRug() : base("Old Rug", ItemCategory.Decor)
        {
            SetGroundPlacement("OldRug");
            ShopPrice = 300;
            CraftTime = 30;
            Recipe.Add(new Cloth(), 10);
        }
    }
}
