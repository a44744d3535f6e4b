/*
 * Holds one construction part change, which JsonMessageFactory turns into a
 * ConstructionPartChangeCommand.
 */
namespace Assets.Scripts.Models.MapConstructions
{
	public class ConstrPartChangedMessage
	{
		public ConstructionPartType ConstructionPart;
		public int StageId;
		public int PosX;
		public int PosZ;
		public string ItemName;
		public string IslandName;
	}
}
