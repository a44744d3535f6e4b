/*
 * World message listing construction parts to remove, in the same part format used when adding
 * them.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
	public class JM_DestroyConstructionPart
	{
		public string MessageType = "JM_DestroyConstructionPart";
		public List<ConstructionPartChangeCommand> ConstructionParts;
	}
}
