/*
 * World message carrying construction squares; on receipt the map's constructions are rebuilt from
 * this list.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
	public class JM_CreateConstructions
	{
		public string MessageType = "JM_CreateConstructions";
		public List<ConstructionSquareCreateCommand> Constructions;
	}
}
