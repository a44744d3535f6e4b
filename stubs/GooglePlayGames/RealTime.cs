// Stand-in for Google Play Games' real-time multiplayer. The room holds the local player; what the game sends
// is kept in Sent, and a test hands the game's listener another player's arrival or message through Room.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public Participant(string participantId, string displayName)
        {
            ParticipantId = participantId;
            DisplayName = displayName;
        }

        public string ParticipantId { get; }
        public string DisplayName { get; }
        public bool IsConnectedToRoom => true;
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        void AcceptFromInbox(RealTimeMultiplayerListener listener);
        void SendMessageToAll(bool reliable, byte[] data);
        List<Participant> GetConnectedParticipants();
        Participant GetSelf();
        void LeaveRoom();
        bool IsRoomConnected();
    }

    public class Room : IRealTimeMultiplayerClient
    {
        private readonly Func<bool> _signedIn;
        private readonly List<Participant> _participants = new List<Participant>();
        private RealTimeMultiplayerListener _listener;

        internal Room(Func<bool> signedIn) { _signedIn = signedIn; }

        // What the game sent to everyone, oldest first.
        public List<byte[]> Sent { get; } = new List<byte[]>();

        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) =>
            Open(listener);

        public void AcceptFromInbox(RealTimeMultiplayerListener listener) => Open(listener);

        private void Open(RealTimeMultiplayerListener listener)
        {
            _listener = listener;
            _participants.Clear();
            Sent.Clear();
            if (!_signedIn())
            {
                listener.OnRoomConnected(false);
                return;
            }
            _participants.Add(new Participant("local", Environment.UserName));
            listener.OnRoomSetupProgress(100);
            listener.OnRoomConnected(true);
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            if (IsRoomConnected())
            {
                Sent.Add(data);
            }
        }

        public List<Participant> GetConnectedParticipants() => _participants.ToList();

        public Participant GetSelf() => _participants.FirstOrDefault();

        public bool IsRoomConnected() => _listener != null && _participants.Count > 0;

        public void LeaveRoom()
        {
            var listener = _listener;
            _listener = null;
            _participants.Clear();
            listener?.OnLeftRoom();
        }

        // Another player joins the room.
        public void Join(string participantId)
        {
            _participants.Add(new Participant(participantId, participantId));
            _listener?.OnPeersConnected(new[] { participantId });
        }

        // Another player's message reaches the game.
        public void Receive(string senderId, byte[] data) => _listener?.OnRealTimeMessageReceived(true, senderId, data);
    }
}
