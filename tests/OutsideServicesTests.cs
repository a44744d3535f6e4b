/*
 * Checks how the game reports to outside services. Achievement steps, unlocks and leaderboard
 * scores reach the Play Games platform only while its user is signed in. Analytics events are
 * logged only once a tracker component exists in the scene. Both tests read their results from
 * Unity's log through the capture helper.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Tests
{
    public class OutsideServicesTests : EngineTest
    {
        /// <summary>
        /// Subscribes to Application.logMessageReceived and collects the text of each message; the
        /// handler is not removed here, so the list keeps filling for as long as the process runs.
        /// </summary>
        private static List<string> CaptureLog()
        {
            var lines = new List<string>();
            Application.logMessageReceived += (text, stack, type) => lines.Add(text);
            return lines;
        }

        [Fact]
        public void AchievementsReachThePlayGamesStoreOnlyAfterSignIn()
        {
            Social.Active = new Local();
            Achievements.IncrementLumberjack(2);
            PlayGamesPlatform.Activate();
            PlayGamesPlatform.Instance.SignOut();
            // While signed out the score is not stored, and the two lumberjack steps sent earlier
            // under the local platform also go uncounted: after sign-in, 2 + 3 gives the 5 steps
            // checked below.
            Achievements.ChangeAmountFelledTrees(5);
            Assert.Empty(PlayGamesPlatform.Instance.Scores);

            Social.localUser.Authenticate(ok => Assert.True(ok));
            Achievements.IncrementLumberjack(2);
            Achievements.IncrementLumberjack(3);
            Achievements.UnlockTraveler();
            Achievements.ChangeAmountFelledTrees(7);

            Assert.Equal(5, PlayGamesPlatform.Instance.Steps["YOUR_LUMBERJACK_ACHIEVEMENT_ID"]);
            Assert.Equal(100, PlayGamesPlatform.Instance.Percent["YOUR_TRAVELER_ACHIEVEMENT_ID"]);
            Assert.Equal(7, PlayGamesPlatform.Instance.Scores["YOUR_AMOUNT_FELLED_TREES_LEADERBOARD_ID"]);
            var log = CaptureLog();
            Achievements.ShowLeaderBoardUI();
            Assert.Contains("Leaderboard YOUR_AMOUNT_FELLED_TREES_LEADERBOARD_ID: 7", log);
        }

        [Fact]
        public void AnalyticsEventsGoToTheTrackerInTheSceneAndAreDroppedWithoutOne()
        {
            var analytics = new GameObject("GameManager").AddComponent<AnalyticsSystem>();
            var log = CaptureLog();
            analytics.LogEvent("Craft", "Axe", "made");
            Assert.Contains("Analytics System Not Found", log);

            // Once a tracker object exists, StartSession and the four-argument event both reach it
            // and show up in the log.
            new GameObject("GAv3").AddComponent<GoogleAnalyticsV3>();
            analytics.StartSession();
            analytics.LogEvent("Craft", "Axe", "made", 2);
            Assert.Contains("Analytics: session started", log);
            Assert.Contains("Analytics: event Craft / Axe / made / 2", log);
        }
    }
}
