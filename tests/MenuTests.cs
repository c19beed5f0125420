/*
 * Drives the main menu through HostRun scripts and checks the saved prefs, the log, the camera,
 * and the scene changes these scripts produce. Each test builds a fresh HostRun, seeded with prefs
 * or a screen size or left default. It waits briefly so the menu's startup runs, then clicks or
 * sends messages and asserts on the returned text or on static game state.
 */
using Host;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstLaunchSetsTheDefaultsAndALaterLaunchKeepsTheSave()
    {
        HostRun first = new HostRun();
        // An empty save counts as a first launch, so the defaults listed below should all be
        // written to prefs.
        string save = first.Run("wait 1\nprefs");
        Assert.Contains("Analytics: NewPlayer", first.Log);
        Assert.Contains("Social: signed in", first.Log);
        foreach (string line in new[] { "Cash = 0", "MaxPetrol = 8", "Petrol = 8", "GiftFoodCount = 1", "petAdToken = 1", "dog_00 = 1", "dogFood_00 = 1", "levelsUnlocked = 1" })
            Assert.Contains(line, save);

        // Seeding NewPlayer marks this as a returning player, so the seeded Cash and
        // levelsUnlocked must survive unchanged.
        HostRun later = new HostRun("NewPlayer=i:1", "Cash=i:730", "levelsUnlocked=i:9");
        save = later.Run("wait 1\nprefs");
        // The saved pref line itself is removed first, so any other NewPlayer mention, such as the
        // analytics event, fails the test.
        Assert.DoesNotContain("NewPlayer", later.Log.Replace("NewPlayer = 1", ""));
        Assert.Contains("Cash = 730", save);
        Assert.Contains("levelsUnlocked = 9", save);
    }

    [Fact]
    public void TheTestSaveAndShowAdsSettingsRewriteTheSave()
    {
        HostRun host = new HostRun("Cash=i:5", "level40=i:3");
        host.Run("wait 1");
        GameSaveMananger save = Game.Find("GameSave").GetComponent<GameSaveMananger>();
        // The fields are changed on the live component, and Start is sent again so the save is
        // rewritten with these settings.
        save.saveSettings = GameSaveMananger.option.hax1;
        save.showAds = true;
        string prefs = host.Run("send GameSave Start\nprefs");
        Assert.Contains("Cash = 1000", prefs);
        Assert.Contains("levelsUnlocked = 12", prefs);
        Assert.Contains("ShowAds = 1", prefs);
        Assert.DoesNotContain("level40", prefs);
        // The check accepts a stored value of 1, 2 or 3 for level11, not one fixed value.
        Assert.Matches("level11 = [123]", prefs);
    }

    [Theory]
    [InlineData(1080, 1920, "20.5", "False")]
    [InlineData(1080, 2340, "24.15", "True")]
    [InlineData(1536, 2048, "17.7", "False")]
    public void TheMenuFitsTheCameraToTheScreen(int width, int height, string size, string ipx)
    {
        HostRun host = new HostRun(width, height);
        string shown = host.Run("wait 0.2\nshow Camera");
        Assert.Contains("orthographicSize = " + size, shown);
        // Of the three sizes, only 1080x2340 (aspect about 2.17, against 1.78 and 1.33) is
        // expected to set the static flag.
        Assert.Equal(bool.Parse(ipx), MainMenuManager.IPX);
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void PlayButtonHoversPressesAndOpensTheMap()
    {
        HostRun host = new HostRun();
        string hover = host.Run("wait 0.2\nsend PlayButton OnMouseEnter\nshow PlayButton");
        Assert.Contains("scale (3.2, 3.2, 3.2)", hover);
        // Two clicks are sent, yet the sound and animator checks only look at the latest state.
        host.Run("click PlayButton\nclick PlayButton\nshow Wave");
        Assert.Equal("carEnter", SoundMaster.me.sfx.lastOneShot.name);
        Assert.Equal("waveOut", Game.Find("Wave").GetComponent<Animator>().state);
        host.Run("wait 0.6");
        // The scene switch is expected only after the extra 0.6 seconds, not on the click itself.
        Assert.Equal("_LevelSelect", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        HostRun credits = new HostRun();
        credits.Run("wait 0.2\nsend PlayButton Credits\nwait 0.6");
        Assert.Equal("_Credits", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("creditsMusic", SoundMaster.me.bgm.clip.name);
    }

    [Fact]
    public void TenLogoTapsStoreAdminMode()
    {
        HostRun host = new HostRun();
        host.Run("wait 0.2");
        // Nine taps must not store Admin yet, and the tenth must both store it and activate the
        // AdminMode child.
        for (int i = 0; i < 9; i++) host.Run("click Logo");
        Assert.DoesNotContain("Admin", host.Run("prefs"));
        string after = host.Run("click Logo\nprefs\nshow Logo/AdminMode");
        Assert.Contains("Admin = 1", after);
        Assert.DoesNotContain("(inactive)", after);

        // A seeded Admin pref should activate AdminMode at launch without any taps.
        HostRun again = new HostRun("NewPlayer=i:1", "Admin=i:1");
        Assert.DoesNotContain("(inactive)", again.Run("wait 0.2\nshow Logo/AdminMode"));
    }

    [Fact]
    public void FeedbackTooltipStaysUntilPressed()
    {
        HostRun host = new HostRun();
        Assert.Contains("Feedback/ToolTip: Tell us", host.Run("wait 0.2\nscreen"));
        string after = host.Run("send Feedback Pressed\nscreen\nprefs");
        Assert.DoesNotContain("ToolTip", after);
        Assert.Contains("Feedback = 1", after);
        // A seeded Feedback pref should keep the tooltip hidden from the start.
        Assert.DoesNotContain("ToolTip:", new HostRun("NewPlayer=i:1", "Feedback=i:1").Run("wait 0.2\nscreen"));
    }

    [Fact]
    public void StoreButtonOpensTheStoreOncePerPress()
    {
        HostRun host = new HostRun();
        // Two presses within the first 0.4 seconds are expected to open nothing yet.
        string early = host.Run("wait 0.2\nsend StoreButton CellSurgeonDownload\nsend StoreButton CellSurgeonDownload\nwait 0.4");
        Assert.DoesNotContain("OpenURL", early);
        string opened = host.Run("wait 0.3\nsend StoreButton CellSurgeonDownload\nwait 0.7");
        // Split on the store link prefix yields one more piece than there are matches, so two
        // opens give three pieces and 3 - 1 = 2.
        Assert.Equal(2, opened.Split("OpenURL https://play.google.com/store/apps/details?id=").Length - 1);
    }
}
