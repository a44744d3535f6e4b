/*
 * World message for one foundation, with its square position, height, island and item as flat
 * fields.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
	public class JM_CreateFoundation
	{
		public string MessageType = "JM_CreateFoundation";
		public int PosX;
		public int PosZ;
		public float Height;
		public string IslandName;
		public string ItemName;
	}
}
