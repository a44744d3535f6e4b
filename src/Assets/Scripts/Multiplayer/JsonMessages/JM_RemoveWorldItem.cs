/*
 * World message listing, by id, the world items to remove.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
	public class JM_RemoveWorldItem
	{
		public string MessageType = "JM_RemoveWorldItem";
		public List<int> ItemIds;
	}
}
