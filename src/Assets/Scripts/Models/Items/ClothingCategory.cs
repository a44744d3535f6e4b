/*
 * Clothing slots; None is the first value and so the enum's default.
 */
namespace Assets.Scripts.Models.Items
{
    public enum ClothingCategory
    {
        None,
        Hat,
        Vest,
        Pants,
        Boots
    }
}
