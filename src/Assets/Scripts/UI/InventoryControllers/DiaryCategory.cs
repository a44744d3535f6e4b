namespace Assets.Scripts.UI.InventoryControllers
{
	/// <summary>
	/// Tabs of the diary.
	/// </summary>
	public enum DiaryCategory
	{
		Main,
		Help
	}
}
