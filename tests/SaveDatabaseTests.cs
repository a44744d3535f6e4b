/*
 * Round-trips player progress through DBManager against a live database, keyed by the save id held
 * in PlayerPrefs. The constructor fails each test early when the connection setting is absent.
 */
using System;
using Assets.Scripts;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Against the MariaDB that .ci/run starts (GAME_DB_CONNECTION).
    public class SaveDatabaseTests : EngineTest
    {
        public SaveDatabaseTests()
        {
            Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DB_CONNECTION")), "GAME_DB_CONNECTION is not set: run bash .ci/run");
        }

        [Fact]
        public void ASaveThenALoadThenAnotherSaveKeepTheLatestProgress()
        {
            // A random id from 1001 to 1000999 keeps this run's row apart from earlier runs and
            // from the fixed ids of the other test; the second save must replace the first, as a
            // fresh DBManager also reads "second".
            PlayerPrefs.SetInt("PlayerSaveId", 1000 + UnityEngine.Random.Range(1, 1000000));
            var db = new DBManager();
            db.SaveProgress(3, "first");
            Assert.Equal("first", db.GetSaveById(PlayerPrefs.GetInt("PlayerSaveId")));
            db.SaveProgress(4, "second");
            Assert.Equal("second", new DBManager().GetSaveById(PlayerPrefs.GetInt("PlayerSaveId")));
            db.Disconnect();
        }

        [Fact]
        public void AnotherPlayersIslandComesFromAnotherSaveId()
        {
            PlayerPrefs.SetInt("PlayerSaveId", 2000001);
            new DBManager().SaveProgress(9, "other island");
            PlayerPrefs.SetInt("PlayerSaveId", 2000002);
            var db = new DBManager();
            db.SaveProgress(1, "my island");
            // GetSave must return some other player's non-empty save, never the one just written
            // under this id, on every one of five calls.
            for (var i = 0; i < 5; i++)
            {
                Assert.NotEqual("my island", db.GetSave());
                Assert.NotEmpty(db.GetSave());
            }
        }
    }
}
