using System.Collections.Generic;

namespace Assets.Scripts.Models
{
	/// <summary>
	/// An object holding inventories that are saved and restored with it, in a fixed order.
	/// </summary>
	public interface IInventoryThing
	{
		List<InventoryBase> GetInventoryList();

		void SetInventoryList(List<InventoryBase> inventoryList);
	}
}
