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
            int width = 1080, height = 1920;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else if (args[i] == "--screen" && i + 1 < args.Length)
                {
                    string[] size = args[++i].Split('x');
                    width = int.Parse(size[0]);
                    height = int.Parse(size[1]);
                }
                else script = args[i];
            }
            Game game = new Game(prefs, Console.Out, width, height);
            TextReader input = script != null ? new StreamReader(script) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null) game.Run(line);
            return 0;
        }
    }
}
