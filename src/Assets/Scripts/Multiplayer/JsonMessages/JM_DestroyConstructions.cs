/*
 * World message listing construction squares to remove from the map, each given by its position.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
	public class JM_DestroyConstructions
	{
		public string MessageType = "JM_DestroyConstructions";
		public List<ConstructionSquareDestroyCommand> Constructions;
	}
}
