/*
 * One construction square to build, with its position, height, island, item and stage
 * dictionaries, carried in JM_CreateConstructions.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData
{
	public class ConstructionSquareCreateCommand
	{
		public int PosX;
		public int PosZ;
		public float Height;
		public string IslandName;
		public string ItemName;
		public List<Dictionary<string, string>> StagesList;
	}
}
