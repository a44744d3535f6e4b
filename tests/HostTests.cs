using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Models;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Runs the game from its start, as a player does: typed lines in, the screen's labels out. A script exception or
    // a tap on nothing shown fails the test; what the game logs is kept.
    public abstract class HostTest : EngineTest
    {
        protected readonly StringWriter Output = new StringWriter();
        protected readonly List<Exception> Exceptions = new List<Exception>();
        protected readonly List<string> Logged = new List<string>();
        protected GameHost Game;

        protected HostTest()
        {
            Engine.ScriptException += Exceptions.Add;
            Application.logMessageReceived += OnLog;
            StartGame();
        }

        public override void Dispose()
        {
            Engine.ScriptException -= Exceptions.Add;
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        private void OnLog(string text, string stack, LogType type) => Logged.Add(text);

        // A fresh start of the game on the same data folder.
        protected void StartGame()
        {
            PlayerPrefs.Reload();
            Game = new GameHost(Output);
            Game.Start();
        }

        protected string[] Run(params string[] lines)
        {
            foreach (var line in lines)
            {
                Game.Execute(line);
            }
            Assert.True(Exceptions.Count == 0, string.Join("\n", Exceptions));
            Assert.DoesNotContain("nothing shown is called", Output.ToString());
            return Game.Screen();
        }

        protected static PlayerViewController Player => GameObject.FindWithTag("Player").GetComponent<PlayerViewController>();
    }
}
