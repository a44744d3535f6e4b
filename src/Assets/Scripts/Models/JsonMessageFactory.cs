/*
 * Converts game objects such as world items, resource spawners, construction squares and
 * construction part changes into typed multiplayer message objects, and rebuilds the same message
 * types from parsed JSON. BuildMessage picks a branch by the message type string and copies fields
 * from live objects and transforms. BuildMessageFromJson reads the "MessageType" key and fills the
 * same types from loosely typed dictionary values through Convert. Init must run before a
 * JM_CreateConstructions message is built, because only that branch reads the GameManager. Both
 * methods return null for a type string they do not recognize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Multiplayer.JsonMessages;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Models
{
	public class JsonMessageFactory
	{
		/// <summary>
		/// Set only through Init. Used solely by the JM_CreateConstructions branch, so building
		/// that message before Init throws a NullReferenceException.
		/// </summary>
		private GameManager _gameManager;

		public JsonMessageFactory()
		{
		}

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		/// <summary>
		/// Matches the exact, case-sensitive type string, and data must be of the type that branch
		/// casts to. On wrong-typed data, the construction list branches fall back to an empty list
		/// and JM_CreateFoundation returns null. The world item and spawner branches instead pass
		/// null to foreach and throw. An unknown type returns null.
		/// </summary>
		public object BuildMessage(string messageType, object data, object additionalData = null)
		{
			if (messageType == "JM_CreateWorldItem")
			{
				var worldItems = data as List<WorldItem>;
				var result = new JM_CreateWorldItem();
				result.Items = new List<WorldItemCreateCommand>();
				foreach (var worldItem in worldItems)
				{
					WorldItemCreateCommand command = new WorldItemCreateCommand();
					command.ItemId = worldItem.ItemType;
					command.ItemAmount = worldItem.Amount;
					// Position and rotation come from the live transform, so the command captures
					// where the item is when the message is built.
					Vector3 position = worldItem.gameObject.transform.position;
					Quaternion rotation = worldItem.gameObject.transform.rotation;
					command.PosX = position.x;
					command.PosY = position.y;
					command.PosZ = position.z;
					// Rotation is sent as Euler angles in degrees, which Unity reports in 0..360,
					// so a yaw of -90 is sent as 270.
					command.RotX = rotation.eulerAngles.x;
					command.RotY = rotation.eulerAngles.y;
					command.RotZ = rotation.eulerAngles.z;
				    command.GlobalItemId = worldItem.GlobalId;
					command.Durability = worldItem.CurrentDurability;
					result.Items.Add(command);
				}
				// additionalData is optional and is converted with Convert.ToInt32. A boxed long
				// 42 or the string "42" both give 42, while a non-numeric string throws
				// FormatException. When it is null, CurrentFreeId keeps its default.
				if (additionalData != null)
				{
					result.CurrentFreeId = Convert.ToInt32(additionalData);
				}
				return result;
			}
			if (messageType == "JM_RemoveWorldItem")
			{
				// Removal carries only each item's GlobalId, so receivers must identify items by
				// that id alone.
				var worldItems = data as List<WorldItem>;
				var result = new JM_RemoveWorldItem();
				result.ItemIds = new List<Int32>();
				foreach (var worldItem in worldItems)
				{
					result.ItemIds.Add(worldItem.GlobalId);
				}
				return result;
			}
			if (messageType == "JM_RemoveResourceSpawner")
			{
				// As with world item removal, only GlobalId is sent, and null or wrong-typed data
				// throws in the loop.
				var spawners = data as List<Controllers.CraftResources.CraftResourceSpawner>;
				var result = new JM_RemoveResourceSpawner();
				result.ItemIds = new List<Int32>();
				foreach (var spawner in spawners)
				{
					result.ItemIds.Add(spawner.GlobalId);
				}
				return result;
			}
			if (messageType == "JM_CreateConstructions")
			{
				var constructions = data as List<ConstructionSquare>;
				if (constructions == null)
				{
					constructions = new List<ConstructionSquare>();
				}
				// This pass calls PrepareToSave with each square's SqToContrLink entry before the
				// second loop copies fields, so values set by that call are included in the
				// commands.
				foreach (var constructionSquare in constructions)
				{
					constructionSquare.PrepareToSave(_gameManager.ConstructionManager.SqToContrLink[constructionSquare]);
				}
				var result = new JM_CreateConstructions();
				result.Constructions = new List<ConstructionSquareCreateCommand>();
				foreach (var c in constructions)
				{
					var command = new ConstructionSquareCreateCommand();
					command.PosX = c.PosX;
					command.PosZ = c.PosZ;
					command.Height = c.Height;
					command.IslandName = c.IslandName;
					command.ItemName = c.ItemName;
					// The list is assigned by reference, so the command and the square share the
					// same StagesList instance.
					command.StagesList = c.StagesList;
					result.Constructions.Add(command);
				}
				return result;
			}
			if (messageType == "JM_DestroyConstructions")
			{
				// A destroy command needs only the grid cell, PosX and PosZ.
				var constructions = data as List<ConstructionSquare>;
				if (constructions == null)
				{
					constructions = new List<ConstructionSquare>();
				}
				var result = new JM_DestroyConstructions();
				result.Constructions = new List<ConstructionSquareDestroyCommand>();
				foreach (var c in constructions)
				{
					var command = new ConstructionSquareDestroyCommand();
					command.PosX = c.PosX;
					command.PosZ = c.PosZ;
					result.Constructions.Add(command);
				}
				return result;
			}
			if (messageType == "JM_CreateFoundation")
			{
				// A foundation takes a single square rather than a list. A missing or wrong-typed
				// square yields null instead of an empty message.
				var square = data as ConstructionSquare;
				if (square == null)
				{
					return null;
				}
				var result = new JM_CreateFoundation();
				result.PosX = square.PosX;
				result.PosZ = square.PosZ;
				result.Height = square.Height;
				result.IslandName = square.IslandName;
				result.ItemName = square.ItemName;
				return result;
			}
			if (messageType == "JM_CreateConstructionPart")
			{
				var parts = data as List<ConstrPartChangedMessage>;
				if (parts == null)
				{
					parts = new List<ConstrPartChangedMessage>();
				}
				var result = new JM_CreateConstructionPart();
				result.ConstructionParts = new List<ConstructionPartChangeCommand>();
				foreach (var part in parts)
				{
					var command = new ConstructionPartChangeCommand();
					command.PosX = part.PosX;
					command.PosZ = part.PosZ;
					command.Stage = part.StageId;
					// The ConstructionPartType value is sent as its underlying integer, which
					// BuildMessageFromJson reads back from "PartId".
					command.PartId = (Int32) part.ConstructionPart;
					command.ItemName = part.ItemName;
					command.IslandName = part.IslandName;
					result.ConstructionParts.Add(command);
				}
				return result;
			}
			if (messageType == "JM_DestroyConstructionPart")
			{
				var parts = data as List<ConstrPartChangedMessage>;
				if (parts == null)
				{
					parts = new List<ConstrPartChangedMessage>();
				}
				var result = new JM_DestroyConstructionPart();
				result.ConstructionParts = new List<ConstructionPartChangeCommand>();
				foreach (var part in parts)
				{
					// Identical to the create branch except that ItemName is not copied, so
					// destroy commands leave it at its default.
					var command = new ConstructionPartChangeCommand();
					command.PosX = part.PosX;
					command.PosZ = part.PosZ;
					command.Stage = part.StageId;
					command.PartId = (Int32) part.ConstructionPart;
					command.IslandName = part.IslandName;
					result.ConstructionParts.Add(command);
				}
				return result;
			}
		    if (messageType == "JM_CreateResourceSpawner")
		    {
                var spawners = data as List<Controllers.CraftResources.CraftResourceSpawner>;
		        var result = new JM_CreateResourceSpawner();
		        result.Items = new List<ResourceSpawnerCreateCommand>();
                foreach (var spawner in spawners)
		        {
                    var spTransform = spawner.transform;
                    var command = new ResourceSpawnerCreateCommand();
                    command.Amount = spawner.Amount;
		            command.GlobalItemId = spawner.GlobalId;
                    command.MaxMinedAmount = spawner.MaxMinedAmount;
                    command.MinMinedAmount = spawner.MinMinedAmount;
                    command.PrefabName = spawner.PrefabName;
                    // The resource type enum travels as its integer value.
                    command.ResourceType = (Int32) (spawner.ResourceType);
                    command.StepMining = spawner.StepMining;
		            command.SelfDestroyWhenEmpty = spawner.SelfDestroyWhenEmpty;
                    command.PosX = spTransform.position.x;
                    command.PosY = spTransform.position.y;
                    command.PosZ = spTransform.position.z;
                    command.RotX = spTransform.rotation.eulerAngles.x;
                    command.RotY = spTransform.rotation.eulerAngles.y;
                    command.RotZ = spTransform.rotation.eulerAngles.z;
                    result.Items.Add(command);
		        }
		        // Uses the same optional free-id handling as JM_CreateWorldItem.
		        if (additionalData != null)
		        {
		            result.CurrentFreeId = Convert.ToInt32(additionalData);
		        }
		        return result;
		    }
			return null;
		}

		/// <summary>
		/// Expects parser output in which JSON objects are Dictionary&lt;string, object&gt; and
		/// arrays are List&lt;object&gt;. A missing key throws KeyNotFoundException. Numbers may
		/// arrive as long or double and are normalised by Convert. Convert.ToInt32 rounds halves to
		/// even, so 2.5 becomes 2 and 3.5 becomes 4.
		/// </summary>
		public object BuildMessageFromJson(Dictionary<string, object> parsedJson)
		{
			// A non-string type value becomes null through the as-cast, so no branch matches and
			// the method returns null.
			string messageType = parsedJson["MessageType"] as string;
			if (messageType == "JM_CreateWorldItem")
			{
				var result = new JM_CreateWorldItem();
				result.Items = new List<WorldItemCreateCommand>();
				var items = parsedJson["Items"] as List<object>;
				foreach (var item in items)
				{
					WorldItemCreateCommand command = new WorldItemCreateCommand();
					var dictItem = item as Dictionary<string, object>;
				    command.Durability = Convert.ToInt32(dictItem["Durability"]);
					command.ItemId = Convert.ToString(dictItem["ItemId"]);
				    command.GlobalItemId = Convert.ToInt32(dictItem["GlobalItemId"]);
					command.ItemAmount = Convert.ToInt32(dictItem["ItemAmount"]);
					command.PosX = Convert.ToSingle(dictItem["PosX"]);
					command.PosY = Convert.ToSingle(dictItem["PosY"]);
					command.PosZ = Convert.ToSingle(dictItem["PosZ"]);
					command.RotX = Convert.ToSingle(dictItem["RotX"]);
					command.RotY = Convert.ToSingle(dictItem["RotY"]);
					command.RotZ = Convert.ToSingle(dictItem["RotZ"]);
					result.Items.Add(command);
				}
				// Unlike BuildMessage, this path always reads CurrentFreeId, so a message without
				// that key throws.
				result.CurrentFreeId = Convert.ToInt32(parsedJson["CurrentFreeId"]);
				return result;
			}
			if (messageType == "JM_RemoveWorldItem")
			{
                var result = new JM_RemoveWorldItem();
                result.ItemIds = new List<Int32>();
                var ids = parsedJson["ItemIds"] as List<object>;
                foreach (var itemId in ids)
                {
                    // Each id goes through Convert.ToInt32, so a parsed 7 (long) or 7.0 (double)
                    // both become 7.
                    result.ItemIds.Add(Convert.ToInt32(itemId));
                }
                return result;
			}
			if (messageType == "JM_RemoveResourceSpawner")
			{
				var result = new JM_RemoveResourceSpawner();
				result.ItemIds = new List<Int32>();
				foreach (var itemId in parsedJson["ItemIds"] as List<object>)
				{
					result.ItemIds.Add(Convert.ToInt32(itemId));
				}
				return result;
			}
			if (messageType == "JM_CreateConstructions")
			{
				var result = new JM_CreateConstructions();
				result.Constructions = new List<ConstructionSquareCreateCommand>();
				var constructions = parsedJson["Constructions"] as List<object>;
				foreach (var construction in constructions)
				{
				    var constr = construction as Dictionary<string, object>;
					var command = new ConstructionSquareCreateCommand();
					// Construction cells are integer grid coordinates, while Height stays a float.
					command.PosX = Convert.ToInt32(constr["PosX"]);
					command.PosZ = Convert.ToInt32(constr["PosZ"]);
					command.Height = Convert.ToSingle(constr["Height"]);
					command.IslandName = Convert.ToString(constr["IslandName"]);
					command.ItemName = Convert.ToString(constr["ItemName"]);
					command.StagesList = new List<Dictionary<string, string>>();
					// Every stage must be a JSON object. Values are kept only when they are
					// strings; numbers, booleans or nested objects become null through the
					// as-cast.
					var stages = constr["StagesList"] as List<object>;
					foreach (var stage in stages)
					{
						var dictStage = stage as Dictionary<string, object>;
						var dictStageStr = new Dictionary<string, string>();
						foreach (var value in dictStage)
						{
							dictStageStr[value.Key] = value.Value as string;
						}
						command.StagesList.Add(dictStageStr);
					}
					result.Constructions.Add(command);
				}
				return result;
			}
			if (messageType == "JM_DestroyConstructions")
			{
				var result = new JM_DestroyConstructions();
				result.Constructions = new List<ConstructionSquareDestroyCommand>();
				var constructions = parsedJson["Constructions"] as List<object>;
				foreach (var construction in constructions)
				{
					var dictConstruction = construction as Dictionary<string, object>;
					var command = new ConstructionSquareDestroyCommand();
					command.PosX = Convert.ToInt32(dictConstruction["PosX"]);
					command.PosZ = Convert.ToInt32(dictConstruction["PosZ"]);
					result.Constructions.Add(command);
				}
				return result;
			}
			if (messageType == "JM_CreateFoundation")
			{
				var result = new JM_CreateFoundation();
				result.PosX = Convert.ToInt32(parsedJson["PosX"]);
				result.PosZ = Convert.ToInt32(parsedJson["PosZ"]);
				result.Height = Convert.ToSingle(parsedJson["Height"]);
				result.IslandName = Convert.ToString(parsedJson["IslandName"]);
				result.ItemName = Convert.ToString(parsedJson["ItemName"]);
				return result;
			}
			if (messageType == "JM_CreateConstructionPart")
			{
				var result = new JM_CreateConstructionPart();
				result.ConstructionParts = new List<ConstructionPartChangeCommand>();
				var constructionParts = parsedJson["ConstructionParts"] as List<object>;
				foreach (var part in constructionParts)
				{
					var dictPart = part as Dictionary<string, object>;
					var command = new ConstructionPartChangeCommand();
					command.PosX = Convert.ToInt32(dictPart["PosX"]);
					command.PosZ = Convert.ToInt32(dictPart["PosZ"]);
					command.PartId = Convert.ToInt32(dictPart["PartId"]);
					command.Stage = Convert.ToInt32(dictPart["Stage"]);
					// ItemName is read only for created parts, matching what BuildMessage writes.
					command.ItemName = Convert.ToString(dictPart["ItemName"]);
					command.IslandName = Convert.ToString(dictPart["IslandName"]);
					result.ConstructionParts.Add(command);
				}
				return result;
			}
			if (messageType == "JM_DestroyConstructionPart")
			{
				var result = new JM_DestroyConstructionPart();
				result.ConstructionParts = new List<ConstructionPartChangeCommand>();
				var constructionParts = parsedJson["ConstructionParts"] as List<object>;
				foreach (var part in constructionParts)
				{
					var dictPart = part as Dictionary<string, object>;
					var command = new ConstructionPartChangeCommand();
					command.PosX = Convert.ToInt32(dictPart["PosX"]);
					command.PosZ = Convert.ToInt32(dictPart["PosZ"]);
					command.PartId = Convert.ToInt32(dictPart["PartId"]);
					command.Stage = Convert.ToInt32(dictPart["Stage"]);
					// No ItemName key is read for destroyed parts, because BuildMessage does not
					// send one.
					command.IslandName = Convert.ToString(dictPart["IslandName"]);
					result.ConstructionParts.Add(command);
				}
				return result;
            }
            if (messageType == "JM_CreateResourceSpawner")
            {
                var result = new JM_CreateResourceSpawner();
                result.Items = new List<ResourceSpawnerCreateCommand>();
                var items = parsedJson["Items"] as List<object>;
                foreach (var item in items)
                {
                    var command = new ResourceSpawnerCreateCommand();
                    var dictItem = item as Dictionary<string, object>;
                    command.PosX = Convert.ToSingle(dictItem["PosX"]);
                    command.PosY = Convert.ToSingle(dictItem["PosY"]);
                    command.PosZ = Convert.ToSingle(dictItem["PosZ"]);
                    command.RotX = Convert.ToSingle(dictItem["RotX"]);
                    command.RotY = Convert.ToSingle(dictItem["RotY"]);
                    command.RotZ = Convert.ToSingle(dictItem["RotZ"]);
                    command.PrefabName = Convert.ToString(dictItem["PrefabName"]);
                    command.Amount = Convert.ToInt32(dictItem["Amount"]);
                    command.GlobalItemId = Convert.ToInt32(dictItem["GlobalItemId"]);
                    command.MaxMinedAmount = Convert.ToInt32(dictItem["MaxMinedAmount"]);
                    command.MinMinedAmount = Convert.ToInt32(dictItem["MinMinedAmount"]);
                    command.ResourceType = Convert.ToInt32(dictItem["ResourceType"]);
                    // Convert.ToBoolean accepts a bool, any nonzero number as true, or the strings
                    // "True" and "False" in any case.
                    command.StepMining = Convert.ToBoolean(dictItem["StepMining"]);
		            command.SelfDestroyWhenEmpty = Convert.ToBoolean(dictItem["SelfDestroyWhenEmpty"]);
                    result.Items.Add(command);
                }
                // As in JM_CreateWorldItem, CurrentFreeId is mandatory here.
                result.CurrentFreeId = Convert.ToInt32(parsedJson["CurrentFreeId"]);
                return result;
            }
            return null;
		}
	}
}
