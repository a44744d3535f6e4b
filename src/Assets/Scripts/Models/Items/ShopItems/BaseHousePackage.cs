/*
 * Shop bundle priced 1500 whose Items hold five entries adding up to six pieces, since WoodWall is
 * counted 2 and every other part 1.
 */
using Assets.Scripts.Models.Items.Construction;

namespace Assets.Scripts.Models.Items.ShopItems
{
    /// <summary>
    /// The wooden parts of a one-room house.
    /// </summary>
    public class BaseHousePackage : ShopItem
    {
        public BaseHousePackage() : base("BaseHousePackage", 1500)
        {
            Items.Add(new WoodFoundation(), 1);
            Items.Add(new WoodWall(), 2);
            Items.Add(new WoodWallWindow(), 1);
            Items.Add(new WoodWallDoor(), 1);
            Items.Add(new WoodCeiling(), 1);
        }
    }
}
