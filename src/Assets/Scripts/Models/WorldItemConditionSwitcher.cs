namespace Assets.Scripts.Models
{
	/// <summary>
	/// A world item whose pick-up sets a story condition of the save, such as a found map that
	/// lets other resources appear.
	/// </summary>
	public class WorldItemConditionSwitcher : WorldItem
	{
		public string Condition;
		public bool Value = true;

		public void ActivateCondition()
		{
			_gameManager.SaveLoadManager.SetConditionState(Condition, Value);
		}
	}
}
