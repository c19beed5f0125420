// Runs a host script in this process, from its own save file, and gives back what it printed.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class HostRun
{
    readonly StringWriter output = new StringWriter();
    readonly Host.Game game;
    public readonly string PrefsFile;

    /// <summary>A fresh game; the save starts from these lines ("key=i:1", "key=s:text") when given.</summary>
    public HostRun(params string[] save) : this(1080, 1920, save) { }

    public HostRun(int screenWidth, int screenHeight, params string[] save)
    {
        PrefsFile = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllLines(PrefsFile, Array.ConvertAll(save, l => l.Replace('=', '\t')));
        game = new Host.Game(PrefsFile, output, screenWidth, screenHeight);
    }

    /// <summary>Runs the commands (one a line) and returns only what they printed.</summary>
    public string Run(string script)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string line in script.Split('\n')) game.Run(line);
        return output.ToString().Substring(start);
    }

    public string Log { get { return output.ToString(); } }
}
