/*
 * Loads each main scene in turn on one HostRun, runs it ten seconds, and fails if the log mentions
 * any exception.
 */
using Xunit;

public class SmokeTests
{
    [Fact]
    public void EveryMainSceneLoadsAndRunsWithoutException()
    {
        HostRun host = new HostRun();
        foreach (string scene in new[] { "_MainMenu", "_LevelSelect", "_Credits", "Lv1", "_Lab" })
            host.Run("load " + scene + "\nwait 10");
        Assert.DoesNotContain("Exception", host.Log);
    }
}
