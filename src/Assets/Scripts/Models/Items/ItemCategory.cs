namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// The craft panel tabs, in its order, then Equipment. Сlothing starts with a Cyrillic С.
    /// </summary>
    public enum ItemCategory
    {
        Common,
        Weapon,
        Ammo,
        Tool,
        Resource,
        Сlothing,
        Construction,
        Decor,
        Equipment
    }
}
