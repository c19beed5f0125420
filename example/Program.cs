// The start: a console program that does the engine's part. It registers the scenes and prefabs,
// loads _MainMenu, then runs the commands of a script (or standard input), one a line.
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "playerprefs.txt", script = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else script = args[i];
            }
            Game game = new Game(prefs, Console.Out);
            TextReader input = script != null ? new StreamReader(script) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null) game.Run(line);
            return 0;
        }
    }
}
