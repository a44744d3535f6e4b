/*
 * One construction part change, carried in the part create and destroy messages.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData
{
	public class ConstructionPartChangeCommand
	{
		public int PosX;
		public int PosZ;
		public int Stage;
		public int PartId;
		public string ItemName;
		public string IslandName;
	}
}
