/// <summary>
/// Topics of the diary's help page.
/// </summary>
public enum DiaryHelpType
{
	None,
	Food,
	Craft,
	Hunting,
	Inventory,
	Campfire,
	Furnace,
	Resources,
	Fishing,
	Actions
}
