/*
 * Static wrappers around Unity's Social API and the Google Play Games plugin for achievements and
 * leaderboards. Each reporting method returns at once unless Social.localUser is authenticated,
 * and the result callbacks are empty, so callers never learn of success or failure. Leaderboard
 * scores go through Social.ReportScore and counted achievements through
 * PlayGamesPlatform.Instance.IncrementAchievement. One-shot achievements are unlocked by reporting
 * 100 percent progress. The UI methods cast Social.Active to PlayGamesPlatform.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace Assets.Scripts.Models
{
    public class Achievements
    {
        //Achievements
        private const string BeginnerHinter = "YOUR_BEGINNER_HUNTER_ACHIEVEMENT_ID";
        /// <summary>
        /// Achievement ids for the game service; callers reach them only through the Increment and
        /// Unlock wrappers below.
        /// </summary>
        private const string Hunter = "YOUR_HUNTER_ACHIEVEMENT_ID";
        private const string ProfessionalHunter = "YOUR_PROFESSIONAL_HUNTER_ACHIEVEMENT_ID";
        private const string Miner = "YOUR_MINER_ACHIEVEMENT_ID";
        private const string EarnerFire = "YOUR_EARNER_FIRE_ACHIEVEMENT_ID";
        private const string Lumberjack = "YOUR_LUMBERJACK_ACHIEVEMENT_ID";
        private const string EarnerWater = "YOUR_EARNER_WATER_ACHIEVEMENT_ID";
        private const string Workman = "YOUR_WORKMAN_ACHIEVEMENT_ID";
        private const string Bowman = "YOUR_BOWMAN_ACHIEVEMENT_ID";
        private const string Richman = "YOUR_RICHMAN_ACHIEVEMENT_ID";
        private const string RabbitLower = "YOUR_RABBIT_LOWER_ACHIEVEMENT_ID";
        private const string ZombieKiller = "YOUR_ZOMBIE_KILLER_ACHIEVEMENT_ID";
        private const string Traveler = "YOUR_TRAVELER_ACHIEVEMENT_ID";

        //Leaderboards
        private const string AmountDaysLeaderBoard = "YOUR_AMOUNT_DAYS_LEADERBOARD_ID";
        /// <summary>
        /// Leaderboard ids, each fed by one ChangeAmount method.
        /// </summary>
        private const string AmountKillZombiesLeaderboard = "YOUR_AMOUNT_KILL_ZOMBIES_LEADERBOARD_ID";
        private const string AmountFelledTreesLeaderboard = "YOUR_AMOUNT_FELLED_TREES_LEADERBOARD_ID";
        private const string AmountMadeStepsLeaderboard = "YOUR_AMOUNT_MADE_STEPS_LEADERBOARD_ID";
        private const string AmountRobbedIslandsLeaderboard = "YOUR_AMOUNT_ROBBED_ISLANDS_LEADERBOARD_ID";

        //ANDROID ACTIONS

        public static void ShowUI()
        {
            // Does nothing for a signed-out user rather than prompting sign-in.
            if (!Social.localUser.authenticated)
                return;

            ((PlayGamesPlatform) Social.Active).ShowAchievementsUI();
        }

		public static void ShowLeaderBoardUI()
		{
			if (Social.localUser.authenticated == false)
				return;
			
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
		}

        public static void ChangeAmountDays(int amount)
        {
            if (Social.localUser.authenticated == false)
                return;

            // Reports the total passed in, not a delta; WorldController sends the stored day count
            // each time a day completes.
            Social.ReportScore(amount, AmountDaysLeaderBoard, (b => { }));
        }

        public static void ChangeAmountKilledZombies(int amount)
        {
            if (Social.localUser.authenticated == false)
                return;

            Social.ReportScore(amount, AmountKillZombiesLeaderboard, (b => { }));
        }

        public static void ChangeAmountFelledTrees(int amount)
        {
            if (Social.localUser.authenticated == false)
                return;

            Social.ReportScore(amount, AmountFelledTreesLeaderboard, (b => { }));
        }

        public static void ChangeAmountMadeSteps(int amount)
        {
            if (Social.localUser.authenticated == false)
                return;

            Social.ReportScore(amount, AmountMadeStepsLeaderboard, (b => { }));
        }

        public static void ChangeAmountRobbedIslands(int amount)
        {
            if (Social.localUser.authenticated == false)
                return;

            Social.ReportScore(amount, AmountRobbedIslandsLeaderboard, (b => { }));
        }

        /// <summary>
        /// Adds amount steps to an incremental achievement; the default of 1 lets callers count
        /// single events.
        /// </summary>
        private static void Increment(string achievementId, int amount = 1)
        {
            if (Social.localUser.authenticated == false)
                return;

            GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(achievementId, amount, (success) => { });
        }

        private static void Unlock(string achievementsId)
        {
            if (Social.localUser.authenticated == false)
                return;

            // 100 is full progress, which unlocks a standard achievement in one call.
            Social.ReportProgress(achievementsId, 100, (success) => { });
        }

        /// <summary>
        /// Each public Increment method forwards its achievement id to Increment, so the id
        /// constants stay private.
        /// </summary>
        public static void IncrementBeginnerHunter(int amount = 1)
        {
            Increment(BeginnerHinter, amount);
        }

        public static void IncrementHunter(int amount = 1)
        {
            Increment(Hunter, amount);
        }

        public static void IncrementProfessionalHunter(int amount = 1)
        {
            Increment(ProfessionalHunter, amount);
        }

        public static void IncrementWorkman(int amount = 1)
        {
            Increment(Workman, amount);
        }

        public static void IncrementMiner(int amount = 1)
        {
            Increment(Miner, amount);
        }

        public static void IncrementLumberjack(int amount = 1)
        {
            Increment(Lumberjack, amount);
        }

        public static void IncrementBowman(int amount = 1)
        {
            Increment(Bowman, amount);
        }

        public static void IncrementRabbitLower(int amount = 1)
        {
            Increment(RabbitLower, amount);
        }

        public static void IncrementZombieKiller(int amount = 1)
        {
            Increment(ZombieKiller, amount);
        }

        /// <summary>
        /// Each Unlock method grants its achievement outright in one call.
        /// </summary>
        public static void UnlockEarnerFire()
        {
            Unlock(EarnerFire);
        }

        public static void UnlockEarnerWater()
        {
            Unlock(EarnerWater);
        }

        public static void UnlockRichman()
        {
            Unlock(Richman);
        }

        public static void UnlockTraveler()
        {
            Unlock(Traveler);
        }

        public static void ResetAchievements()
        {
            // Goes through the Game Center platform and skips the sign-in check that the other
            // methods make.
            GameCenterPlatform.ResetAllAchievements(s => { });
        }
    }
}
