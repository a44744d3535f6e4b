// Stand-in for Google Play Games' real-time multiplayer: the games that share one room folder (the GAME_ROOM_DIR
// environment variable, else ./room) play in one room. The creator opens it, an invited game joins the room that is
// open, and the room connects once another player is in. Each player is a file there that holds what it sends, one
// message a line; every frame each game reads the others' new lines in order, and a file gone is a player who left.
// What the game sent is also kept in Sent; a test may bring in another player (Join) or hand over a message (Receive).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public Participant(string participantId)
        {
            ParticipantId = participantId;
        }

        public string ParticipantId { get; }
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
        private readonly Dictionary<string, long> _read = new Dictionary<string, long>();
        private readonly Participant _self = new Participant("p" + Environment.ProcessId);
        private RealTimeMultiplayerListener _listener;
        private bool _connected;
        private GameObject _poller;

        internal Room(Func<bool> signedIn) { _signedIn = signedIn; }

        private static string Dir
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_ROOM_DIR");
                return Directory.CreateDirectory(string.IsNullOrEmpty(dir) ? Path.Combine(Environment.CurrentDirectory, "room") : dir).FullName;
            }
        }

        private string SelfFile => Path.Combine(Dir, _self.ParticipantId);

        // What the game sent to everyone, oldest first.
        public List<byte[]> Sent { get; } = new List<byte[]>();

        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) =>
            Open(listener, true);

        public void AcceptFromInbox(RealTimeMultiplayerListener listener) => Open(listener, false);

        private void Open(RealTimeMultiplayerListener listener, bool create)
        {
            _participants.Clear();
            _read.Clear();
            Sent.Clear();
            _connected = false;
            _listener = null;
            var others = Directory.GetFiles(Dir).Where(f => f != SelfFile).ToList();
            if (!_signedIn() || !create && others.Count == 0)
            {
                listener.OnRoomConnected(false);
                return;
            }
            // A new room takes the place of any other in the folder.
            if (create)
            {
                others.ForEach(File.Delete);
            }
            _listener = listener;
            _participants.Add(_self);
            File.WriteAllText(SelfFile, "");
            if (!_poller)
            {
                _poller = new GameObject("RealTimeRoom");
                _poller.AddComponent<RoomPoller>().Room = this;
                UnityEngine.Object.DontDestroyOnLoad(_poller);
            }
            Application.Quitting -= LeaveRoom;
            Application.Quitting += LeaveRoom;
            Poll();
        }

        // The players who came or left since the last frame, then what each has sent since.
        internal void Poll()
        {
            if (_listener == null || !_poller)
            {
                return;
            }
            var others = Directory.GetFiles(Dir).Select(Path.GetFileName).Where(id => id != _self.ParticipantId).ToList();
            foreach (var gone in _participants.Where(p => p != _self && !others.Contains(p.ParticipantId)).ToList())
            {
                _participants.Remove(gone);
                _read.Remove(gone.ParticipantId);
                _listener?.OnParticipantLeft(gone);
            }
            var joined = others.Where(id => !_read.ContainsKey(id)).ToArray();
            if (joined.Length > 0)
            {
                foreach (var id in joined)
                {
                    _participants.Add(new Participant(id));
                    _read[id] = 0;
                }
                _listener?.OnPeersConnected(joined);
                if (!_connected && _listener != null)
                {
                    _connected = true;
                    _listener.OnRoomSetupProgress(100);
                    _listener.OnRoomConnected(true);
                }
            }
            foreach (var id in others)
            {
                string text;
                try
                {
                    using var stream = new FileStream(Path.Combine(Dir, id), FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                    stream.Position = _read[id];
                    text = new StreamReader(stream).ReadToEnd();
                }
                catch (FileNotFoundException)
                {
                    continue;
                }
                // Only whole lines: the last may still be being written.
                text = text.Substring(0, text.LastIndexOf('\n') + 1);
                _read[id] += text.Length;
                foreach (var line in text.Split('\n', StringSplitOptions.RemoveEmptyEntries))
                {
                    _listener?.OnRealTimeMessageReceived(true, id, Convert.FromBase64String(line));
                }
            }
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            if (IsRoomConnected())
            {
                Sent.Add(data);
                File.AppendAllText(SelfFile, Convert.ToBase64String(data) + "\n");
            }
        }

        public List<Participant> GetConnectedParticipants() => _participants.ToList();

        public Participant GetSelf() => _self;

        public bool IsRoomConnected() => _listener != null && _connected;

        // The game quits: the others see this player leave.
        public void LeaveRoom()
        {
            var listener = _listener;
            _listener = null;
            _connected = false;
            _participants.Clear();
            Application.Quitting -= LeaveRoom;
            if (listener != null)
            {
                File.Delete(SelfFile);
                listener.OnLeftRoom();
            }
        }

        // Another player joins the room, as its game does.
        public void Join(string participantId)
        {
            File.WriteAllText(Path.Combine(Dir, participantId), "");
            Poll();
        }

        // Another player's message reaches the game.
        public void Receive(string senderId, byte[] data) => _listener?.OnRealTimeMessageReceived(true, senderId, data);

        private class RoomPoller : MonoBehaviour
        {
            internal Room Room;

            private void LateUpdate() => Room.Poll();
        }
    }
}
