/*
 * A bare record carrying one public string field, the item name.
 */
namespace Assets.Scripts.Models {
	public class ItemBaseSaveModel {
		public string ItemName;
	}
}
