namespace Assets.Scripts.UI.InventoryControllers
{
	/// <summary>
	/// Story pages of the diary's main tab.
	/// </summary>
	public enum DiaryPage
	{
		AirCrash,
		Portal,
		Helicopter,
		DeadMen,
		Bunker,
		Empty
	}
}
