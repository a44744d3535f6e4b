/*
 * The position of one construction square to remove, carried in JM_DestroyConstructions.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData
{
	public class ConstructionSquareDestroyCommand
	{
		public int PosX;
		public int PosZ;
	}
}
