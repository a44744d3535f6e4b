/*
 * One world item to create, carried in JM_CreateWorldItem: item id, amount, id, durability,
 * position and rotation.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData
{
	public class WorldItemCreateCommand
	{
		public string ItemId;
		public int ItemAmount;
		public int GlobalItemId;
		public int Durability;
		public float PosX;
		public float PosY;
		public float PosZ;
		public float RotX;
		public float RotY;
		public float RotZ;
	}
}
