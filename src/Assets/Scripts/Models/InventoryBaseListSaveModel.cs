using System.Collections.Generic;

namespace Assets.Scripts.Models
{
	/// <summary>
	/// Holds the saved form of several inventories in one list.
	/// </summary>
	public class InventoryBaseListSaveModel
    {
        public List<InventoryBaseSaveModel> InventoryList = new List<InventoryBaseSaveModel>();
    }
}
