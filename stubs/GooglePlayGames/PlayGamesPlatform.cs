// Stand-in for Google Play Games and Unity's Social API: a local user signs in; achievements and leaderboard
// scores are kept in playgames.json in the data folder, and the show-UI calls print them to the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementId, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // The platform before any other is activated: nobody is signed in and nothing is kept.
    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public bool authenticated => false;
        /// <summary>
        /// Every call refuses here; Unity's own Local platform signs a local user in at once.
        /// </summary>
        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
        public void ReportProgress(string achievementId, double progress, Action<bool> callback) => callback?.Invoke(false);
        public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
    }

    namespace GameCenter
    {
        // Game Center is Apple's: on this platform a reset is refused.
        public static class GameCenterPlatform
        {
            public static void ResetAllAchievements(Action<bool> callback) => callback?.Invoke(false);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementId, double progress, Action<bool> callback) => Active.ReportProgress(achievementId, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        private bool _authenticated;

        public ISavedGameClient SavedGame { get; }

        public Room RealTime { get; }

        private PlayGamesPlatform()
        {
            SavedGame = new CloudSaves(() => _authenticated);
            RealTime = new Room(() => _authenticated);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        public bool authenticated => _authenticated;

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds without a prompt; Play Games can fail it or let the user
            // cancel.
            _authenticated = true;
            callback?.Invoke(true);
        }

        public void SignOut() => _authenticated = false;

        // Achievement id -> steps and percent; leaderboard id -> best score.
        public Dictionary<string, double> Steps => Load().Steps;
        public Dictionary<string, double> Percent => Load().Percent;
        public Dictionary<string, long> Scores => Load().Scores;

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback) =>
            Update(callback, s => s.Steps[achievementId] = s.Steps.GetValueOrDefault(achievementId) + steps);

        /// <summary>
        /// Only the highest percent is kept; Play Games unlocks a standard achievement at 100,
        /// reveals it at 0, and turns a percent into steps for an incremental one.
        /// </summary>
        public void ReportProgress(string achievementId, double progress, Action<bool> callback) =>
            Update(callback, s => s.Percent[achievementId] = Math.Max(progress, s.Percent.GetValueOrDefault(achievementId)));

        /// <summary>
        /// Always keeps the higher score, where a Play Games leaderboard set to favour lower scores
        /// keeps the lowest.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback) =>
            Update(callback, s => s.Scores[board] = Math.Max(score, s.Scores.GetValueOrDefault(board)));

        public void ShowAchievementsUI()
        {
            var s = Load();
            foreach (var id in s.Steps.Keys.Union(s.Percent.Keys))
            {
                Debug.Log($"Achievement {id}: {s.Steps.GetValueOrDefault(id)} steps, {s.Percent.GetValueOrDefault(id)}%");
            }
        }

        public void ShowLeaderboardUI()
        {
            foreach (var pair in Load().Scores)
            {
                Debug.Log($"Leaderboard {pair.Key}: {pair.Value}");
            }
        }

        private void Update(Action<bool> callback, Action<Store> change)
        {
            if (!authenticated)
            {
                callback?.Invoke(false);
                return;
            }
            var store = Load();
            change(store);
            File.WriteAllText(StoreFile, JsonSerializer.Serialize(store));
            callback?.Invoke(true);
        }

        private static string StoreFile => Path.Combine(Application.persistentDataPath, "playgames.json");

        private static Store Load() =>
            File.Exists(StoreFile) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(StoreFile)) : new Store();

        private class Store
        {
            public Dictionary<string, double> Steps { get; set; } = new Dictionary<string, double>();
            public Dictionary<string, double> Percent { get; set; } = new Dictionary<string, double>();
            public Dictionary<string, long> Scores { get; set; } = new Dictionary<string, long>();
        }
    }
}
