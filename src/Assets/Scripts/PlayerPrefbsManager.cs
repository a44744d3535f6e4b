using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Yes/no flags kept in PlayerPrefs as 1/0 ints under the bare key, so code that reads the same
    /// keys with PlayerPrefs.GetInt agrees.
    /// </summary>
    public static class PlayerPrefbsManager
    {
        /// <summary>
        /// What a new game starts without: the save, the island, the craft under way, the counters
        /// and the story flags. Settings, caps, purchases and ids stay.
        /// </summary>
        private static readonly string[] ProgressKeys =
        {
            "Save01", "LastIsland", "CurrentCycleTime", "StartCraftTime", "CurrentCraftItem", "CurrentCraftItemAmount",
            "AmountDaysOnIslands", "CurrentHouse", "AmountKilledZombies", "AmountFelledTrees", "AmountRobbedIslands",
            "AmountMadeSteps", "DiaryPortal", "DiaryHelicopter", "PortalOpened", "from_boat", "from_portal",
            "AnotherPlayerIslands", "AnotherPlayerIslandSave"
        };

        public static bool IsTrue(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue) == 1;
        }

        public static void SetTrue(string key)
        {
            PlayerPrefs.SetInt(key, 1);
        }

        public static void SetFalse(string key)
        {
            PlayerPrefs.SetInt(key, 0);
        }

        /// <summary>
        /// Forgets the progress for a new game, which then runs as a first run.
        /// </summary>
        public static void Clear()
        {
            foreach (var key in ProgressKeys)
            {
                PlayerPrefs.DeleteKey(key);
            }
            SetTrue("FirstRun");
            PlayerPrefs.Save();
        }
    }
}
