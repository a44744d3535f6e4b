/*
 * One resource spawner to create, carried in JM_CreateResourceSpawner: id, prefab, resource kind,
 * amounts, mining flags, and position and rotation as floats.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData
{
	public class ResourceSpawnerCreateCommand
	{
		public int GlobalItemId;
		public string PrefabName;
		public int ResourceType;
		public int Amount;
		public int MaxMinedAmount;
		public int MinMinedAmount;
		public bool StepMining;
		public bool SelfDestroyWhenEmpty;
		public float PosX;
		public float PosY;
		public float PosZ;
		public float RotX;
		public float RotY;
		public float RotZ;
	}
}
