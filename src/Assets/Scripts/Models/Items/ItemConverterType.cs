namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// The converters that can cook an item.
    /// </summary>
    public enum ItemConverterType
    {
        Furnace,
        OilLamp
    }
}
