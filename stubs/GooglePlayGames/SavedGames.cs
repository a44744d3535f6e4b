// Stand-in for Google Play Games' saved games: each named game is a file under <data folder>/cloud,
// reached only by a signed-in user.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3
    }

    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate { }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolution,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    internal class CloudSaves : ISavedGameClient
    {
        private readonly Func<bool> _signedIn;

        public CloudSaves(Func<bool> signedIn) { _signedIn = signedIn; }

        private static string Folder => Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "cloud")).FullName;

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolution,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!_signedIn())
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            // Source and resolution are ignored; Play Games fetches by the source given and
            // settles conflicts between devices by the strategy.
            callback(SavedGameRequestStatus.Success, new Game(filename));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
        {
            var file = Path.Combine(Folder, metadata.Filename);
            callback(SavedGameRequestStatus.Success, File.Exists(file) ? File.ReadAllBytes(file) : new byte[0]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The metadata update (description, played time, cover image) is ignored; Play Games
            // stores it with the save.
            File.WriteAllBytes(Path.Combine(Folder, metadata.Filename), data);
            callback?.Invoke(SavedGameRequestStatus.Success, metadata);
        }

        private class Game : ISavedGameMetadata
        {
            public Game(string filename) { Filename = filename; }
            public string Filename { get; }
        }
    }
}
