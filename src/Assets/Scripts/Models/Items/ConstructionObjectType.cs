namespace Assets.Scripts.Models.Items
{
	/// <summary>
	/// Kind of a construction item, and of the placer that takes it.
	/// </summary>
	public enum ConstructionObjectType
	{
		Foundation,
		Wall,
		Ceiling,
		Stairs
	}
}
