namespace Assets.Scripts.Models.Items.Сlothing.Backpacks
{
    /// <summary>
    /// Saved as its number, so the order stays: 12, 16 and 20 inventory slots.
    /// </summary>
    public enum BackpackType
    {
        Small,
        Medium,
        Big
    }
}
