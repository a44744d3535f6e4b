/*
 * Connects the world messages to the real-time match. Outgoing JSON goes through the player's
 * multiplayer controller. Incoming JSON is parsed with fastJSON and turned into a message object
 * by the factory. It is then handed, by its type, to the world objects creator or to the
 * construction manager. Init must run before either path, since both read the game manager.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Multiplayer.JsonMessages;
using UnityEngine;

namespace Assets.Scripts.Multiplayer
{
	/// <summary>
	/// Sends world messages as JSON to the other players of the match, and applies the ones they send.
	/// </summary>
	public class JsonMessagesManager : MonoBehaviour
	{
		private GameManager _gameManager;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		public void SendMessageToAll(string json)
		{
			// The message is dropped, not queued, when there is no player or the room has not
			// connected yet.
			if (_gameManager.Player != null && _gameManager.Player.LocalMultiplayerController.LocalMpGameWasStarted)
			{
				_gameManager.Player.LocalMultiplayerController.SendJsonToAll(json);
			}
		}

		public void ReceiveMessage(string json)
		{
			// A message whose type is not in the chain below falls through every branch and is
			// ignored.
			var message = FactoryManager.JsonMessageFactory.BuildMessageFromJson(fastJSON.JSON.Instance.Parse(json) as Dictionary<string, object>);
			if (message is JM_CreateWorldItem)
			{
				_gameManager.WorldObjectsCreator.CreateWorldItemIncoming((JM_CreateWorldItem)message);
			}
			else if (message is JM_RemoveWorldItem)
			{
				_gameManager.WorldObjectsCreator.RemoveWorldItemIncoming((JM_RemoveWorldItem)message);
			}
			else if (message is JM_CreateResourceSpawner)
			{
				_gameManager.WorldObjectsCreator.CreateResourceSpawnersIncoming((JM_CreateResourceSpawner)message);
			}
			else if (message is JM_RemoveResourceSpawner)
			{
				_gameManager.WorldObjectsCreator.RemoveResourceSpawnerIncoming((JM_RemoveResourceSpawner)message);
			}
			else if (message is JM_CreateConstructions)
			{
				_gameManager.ConstructionManager.RebuildMapConstructions((JM_CreateConstructions)message);
				// Re-applies the player's current construction mode flag, so the rebuilt
				// constructions are shown in the mode the player is already in.
				_gameManager.Player.EnableConstructionMode(_gameManager.Player.IsConstructionMode);
				// The host's world arrives in three messages, the constructions last.
				if (_gameManager.CurrentMultiplayerMode == MultiplayerMode.Slave)
				{
					_gameManager.Player.ReceiveWorldInformation();
				}
			}
			else if (message is JM_DestroyConstructions)
			{
				_gameManager.ConstructionManager.DestroyMapConstructions((JM_DestroyConstructions)message);
			}
			else if (message is JM_CreateFoundation)
			{
				_gameManager.ConstructionManager.CreateFoundation((JM_CreateFoundation)message);
			}
			else if (message is JM_CreateConstructionPart)
			{
				_gameManager.ConstructionManager.AddConstructionPart((JM_CreateConstructionPart)message);
			}
			else if (message is JM_DestroyConstructionPart)
			{
				_gameManager.ConstructionManager.DestroyConstructionPart((JM_DestroyConstructionPart)message);
			}
		}
	}
}
