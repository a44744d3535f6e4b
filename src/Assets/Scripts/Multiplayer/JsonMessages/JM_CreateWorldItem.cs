/*
 * World message listing world items to create, with a CurrentFreeId that stays -1 unless set.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
	public class JM_CreateWorldItem
	{
		public string MessageType = "JM_CreateWorldItem";
		public List<WorldItemCreateCommand> Items;
		public int CurrentFreeId = -1;
	}
}
