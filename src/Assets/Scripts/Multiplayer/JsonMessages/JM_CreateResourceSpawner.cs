/*
 * World message listing resource spawners to create, with a CurrentFreeId that stays -1 unless
 * set.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
	public class JM_CreateResourceSpawner
	{
		public string MessageType = "JM_CreateResourceSpawner";
		public List<ResourceSpawnerCreateCommand> Items;
		public int CurrentFreeId = -1;
	}
}
