/*
 * Drives the credits scene through the host as a player would. It turns pages by swipe and by
 * SiftRight/SiftLeft messages, and the arrow at either end is disabled. It also covers the way
 * back to the menu, which must bring up a new SoundMaster.
 */
using Host;
using Xunit;

public class CreditsTests
{
    [Fact]
    public void PagesTurnBySwipeAndArrowsAndTheEndsAreDisabled()
    {
        HostRun host = new HostRun();
        host.Run("wait 0.2\nsend PlayButton Credits\nwait 1");
        Assert.Contains("Credits/Title: CREDITS", host.Run("screen"));
        Assert.Contains("state = Disabled", host.Run("show Credits/Left"));

        string swiped = host.Run("swipe -700\nshow Credits/Toggles/1\nshow Credits/Left");
        Assert.Contains("value = True", swiped);
        Assert.Contains("state = Normal", swiped);

        // Three steps right from page 1 reach the end, where the right arrow is both disabled and
        // switched off.
        string end = host.Run("send Credits SiftRight\nsend Credits SiftRight\nsend Credits SiftRight\nscreen\nshow Credits/Right");
        Assert.Contains("Credits/Title: Our Other Games!", end);
        Assert.Contains("state = Disabled", end);
        Assert.Contains("enabled = False", end);

        Assert.Contains("value = True", host.Run("send Credits SiftLeft\nshow Credits/Toggles/2"));
    }

    [Fact]
    public void BackGoesToTheMenuWithAFreshSoundMaster()
    {
        HostRun host = new HostRun();
        host.Run("wait 0.2\nsend PlayButton Credits\nwait 1");
        SoundMaster old = SoundMaster.me;
        host.Run("send Credits LoadMenu\nwait 1");
        Assert.Equal("_MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // A destroyed Unity object compares equal to null, so this shows the old SoundMaster went
        // with the scene.
        Assert.True(old == null);
        Assert.Equal("menuMusic", SoundMaster.me.bgm.clip.name);
    }
}
