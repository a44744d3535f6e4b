/*
 * World message listing, by id, the resource spawners to remove.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
	public class JM_RemoveResourceSpawner
	{
		public string MessageType = "JM_RemoveResourceSpawner";
		public List<int> ItemIds;
	}
}
