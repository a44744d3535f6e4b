/*
 * Saved form of a single inventory: its item entries and its slot count.
 */
using System.Collections.Generic;
namespace Assets.Scripts.Models
{
	public class InventoryBaseSaveModel
    {
        // Сохраняемый объект
        public List<ItemHolderSaveModel> Items = new List<ItemHolderSaveModel>();
        public int SlotAmount;
    }
}
