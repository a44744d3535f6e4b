/*
 * Runs a Google Play Games real-time match and converts its byte messages to and from game calls.
 * Sign-in and invitations report progress to LobbyListener as status keys. OnRoomConnected sets
 * LocalMpGameWasStarted, which JsonMessagesManager checks before it sends. Incoming messages are
 * split by their first byte and passed either to UpdateListener or to the game manager's
 * JsonMessagesManager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Controllers;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace Assets.Scripts.Multiplayer
{
	/// <summary>
	/// A Google Play Games real-time match with friends. Each message starts with its kind: 'U' the
	/// sender's position and rotation, 'A' an animation, 'C' an action on an object, 'J' a JSON world message.
	/// </summary>
	public class MultiplayerController : RealTimeMultiplayerListener
	{
		/// <summary>
		/// With one to three opponents, a match holds two to four players, counting the local one.
		/// </summary>
		private const uint MinOpponents = 1;
		private const uint MaxOpponents = 3;
		private const uint GameVariant = 0;

		private readonly GameManager _gameManager;

		public MPLobbyListener LobbyListener;
		public MPUpdateListener UpdateListener;

		public bool LocalMpGameWasStarted { get; private set; }

		public MultiplayerController(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		public bool IsAuthenticated()
		{
			return Social.localUser.authenticated;
		}

		public void TrySilentSignIn()
		{
			Social.localUser.Authenticate(success => SetLobbyStatus(success ? "signed_in" : "sign_in_failed"));
		}

		public void StartFriendsInvitation()
		{
			SetLobbyStatus("waiting_for_friends");
			PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(MinOpponents, MaxOpponents, GameVariant, this);
		}

		public void AcceptFriendInvite()
		{
			PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(this);
		}

		public string GetMyParticipantId()
		{
			return PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
		}

		public List<Participant> GetAllPlayers()
		{
			return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
		}

		public void SendMyUpdate(float posX, float posY, float posZ, float rotX, float rotY, float rotZ)
		{
			var message = new List<byte> { (byte)'U' };
			foreach (var value in new[] { posX, posY, posZ, rotX, rotY, rotZ })
			{
				message.AddRange(BitConverter.GetBytes(value));
			}
			// Sent with reliable set to false, so a position may be lost. The message is 25 bytes:
			// 'U' followed by six 4-byte floats in this machine's byte order.
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, message.ToArray());
		}

		public void SendJsonToAll(string json)
		{
			var message = new List<byte> { (byte)'J' };
			message.AddRange(Encoding.UTF8.GetBytes(json));
			// Sent with reliable set to true, unlike position updates.
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, message.ToArray());
		}

		public void OnRoomSetupProgress(float percent)
		{
			// The percent is truncated, so 42.7 is shown as "room_setup 42%".
			SetLobbyStatus("room_setup " + (int)percent + "%");
		}

		public void OnRoomConnected(bool success)
		{
			// OnLeftRoom clears this again; while it is false, JsonMessagesManager sends nothing.
			LocalMpGameWasStarted = success;
			if (success)
			{
				if (LobbyListener != null)
				{
					LobbyListener.HideLobby();
				}
			}
			else
			{
				SetLobbyStatus("room_failed");
			}
		}

		public void OnLeftRoom()
		{
			LocalMpGameWasStarted = false;
		}

		public void OnParticipantLeft(Participant participant)
		{
		}

		public void OnPeersConnected(string[] participantIds)
		{
		}

		public void OnPeersDisconnected(string[] participantIds)
		{
		}

		public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
		{
			// The first byte selects the kind of message; a byte not listed here is ignored.
			switch ((char)data[0])
			{
				case 'U':
					// The floats follow the kind byte, four bytes each: rotX, at index 3, is read
					// at offset 1 + 3 * 4 = 13.
					UpdateListener.UpdateReceived(senderId, FloatAt(data, 0), FloatAt(data, 1), FloatAt(data, 2),
						FloatAt(data, 3), FloatAt(data, 4), FloatAt(data, 5));
					break;
				case 'A':
					UpdateListener.AnimationUpdateReceived(senderId, BitConverter.ToInt32(data, 1));
					break;
				case 'C':
					// An action message holds two ints: the action at offset 1 and the target
					// object id at offset 5.
					UpdateListener.ActionUpdateReceived(senderId, BitConverter.ToInt32(data, 1), BitConverter.ToInt32(data, 5));
					break;
				case 'J':
					// All bytes after the kind byte, length minus one of them, are the UTF-8 JSON
					// text.
					_gameManager.JsonMessagesManager.ReceiveMessage(Encoding.UTF8.GetString(data, 1, data.Length - 1));
					break;
			}
		}

		private static float FloatAt(byte[] data, int index)
		{
			return BitConverter.ToSingle(data, 1 + index * 4);
		}

		private void SetLobbyStatus(string key)
		{
			if (LobbyListener != null)
			{
				LobbyListener.SetLobbyStatusMessage(key);
			}
		}
	}
}
