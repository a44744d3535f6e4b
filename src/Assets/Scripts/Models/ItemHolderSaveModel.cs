namespace Assets.Scripts.Models
{
    /// <summary>
    /// Save record for one stack; ItemName is the factory key.
    /// </summary>
    public class ItemHolderSaveModel
    {
        public string ItemName;
        public int Amount;
        public int CurrentDurability;
    }
}
