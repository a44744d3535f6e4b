using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Runs the game from its start, as a player does: typed lines in, the screen's labels out.
    public class HostTests : EngineTest
    {
        protected readonly StringWriter Output = new StringWriter();
        protected readonly GameHost Game;

        public HostTests()
        {
            Game = new GameHost(Output);
            Game.Start();
        }

        protected string[] Run(params string[] lines)
        {
            foreach (var line in lines)
            {
                Game.Execute(line);
            }
            return Game.Screen();
        }

        [Fact]
        public void BootShowsTheMainMenuButtons()
        {
            var screen = Game.Screen();
            Assert.Contains("NewGameButton/Label: New game", screen);
            Assert.Contains("ContinueGameButton/Label: Continue", screen);
            Assert.Contains("ExitButton/Label: Exit", screen);
            Assert.Equal("English", Localization.language);
            Assert.Equal(QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("VideoQualityLevel"));
        }
    }
}
