/*
 * World message adding construction parts; its MessageType field holds the class name and travels
 * with the JSON.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
	public class JM_CreateConstructionPart
	{
		public string MessageType = "JM_CreateConstructionPart";
		public List<ConstructionPartChangeCommand> ConstructionParts;
	}
}
