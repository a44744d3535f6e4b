namespace Assets.Scripts.Models.MapConstructions
{
	/// <summary>
	/// The six part slots of a construction stage. The number is the part id that saves and
	/// messages carry.
	/// </summary>
	public enum ConstructionPartType
	{
		Ceiling,
		DWall,
		UWall,
		RWall,
		LWall,
		Stairs
	}
}
