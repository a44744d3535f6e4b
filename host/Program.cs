// The start: plays the engine's part for the game's scripts and reads typed lines for the touch screen and
// the display (see GameHost).
using System;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            var host = new GameHost(Console.Out);
            host.Start();
            string line;
            while (!host.Finished && (line = Console.ReadLine()) != null)
            {
                host.Execute(line);
            }
            host.Stop();
        }
    }
}
