using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test starts on a fresh engine with its own empty data folder.
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// A new Guid per test instance keeps data folders apart; the environment variables are
        /// process-wide, which is why tests never run in parallel.
        /// </summary>
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Directory.CreateDirectory(DataDir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
            Environment.SetEnvironmentVariable("GAME_ROOM_DIR", Path.Combine(DataDir, "room"));
            Engine.Reset();
            PlayerPrefs.Reload();
            Localization.Reload();
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            Directory.Delete(DataDir, true);
        }
    }
}
