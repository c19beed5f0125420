/*
 * Checks small parts across the game through the host: each Analytix call reaching the analytics
 * log with its fields, the GS_Test sign-in buttons and the Social calls they make, an empty social
 * setup, and scenery that moves, spins, flashes and wraps. It also covers the UI camera fit per
 * screen shape, which Google Play response statuses count as success, and a Player built through
 * its non-public constructor. The second class checks map pieces on _LevelSelect: the vehicle
 * manager's instance, drifting clouds and a shop buy button's timed error.
 */
using System;
using System.Reflection;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using Host;
using UnityEngine;
using Xunit;

public class EverywhereTests
{
    [Fact]
    public void EveryAnalyticsEventReachesTheServiceWithItsFields()
    {
        HostRun host = new HostRun("NewPlayer=i:1", "levelsUnlocked=i:14");
        host.Run("wait 0.1");
        Analytix.PetPurchase("Dog", 2, true);
        Analytix.LevelStarted(5);
        Analytix.LevelComplete(5, 3, 1, 12.5f);
        Analytix.LevelReached(6, 100, 2, 1, 0, 7);
        Analytix.WorldComplete(2, 30, 500, 3, 1, 0, 8, 4);
        // Expected as "W7  Complete", with nothing between the two spaces where a world name would
        // be.
        Analytix.WorldComplete(7, 0, 0, 0, 0, 0, 0, 0);
        Analytix.PetrolRefill();
        Analytix.CompanyUpgrade(3);
        Analytix.InterstitialCash(4);
        Analytix.DoubleCash(4);
        Analytix.TripleCash(4);
        Analytix.WatchedSkippableAd(4);
        Analytix.VisualComic(2, 0.5f);
        string log = host.Log;
        foreach (string name in new[] { "Dog 2 Bought", "Level Started", "Level 5 Complete", "W2 Tropica Complete {TotalStars=30, Money=500", "W7  Complete",
            "Petrol Refilled", "Upgraded to Lv3", "InterstitialAd Bonus", "DoubleCash Used", "TripleCash Used", "AdBreak SkippableAd", "WatchedComic {ComicIndex=2" })
            Assert.Contains("Analytics: " + name, log);
    }

    [Fact]
    public void SocialTestButtonsUnlockAfterSignInAndReachTheService()
    {
        HostRun host = new HostRun();
        host.Run("load _Lab\nwait 0.2");
        // Before sign-in Button0 takes input and Button5 does not; after Authenticate the two
        // swap.
        Assert.True(Game.Find("GS_Test/Button0").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.False(Game.Find("GS_Test/Button5").GetComponent<UnityEngine.UI.Button>().interactable);
        host.Run("send GS_Test Authenticate");
        Assert.False(Game.Find("GS_Test/Button0").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.True(Game.Find("GS_Test/Button5").GetComponent<UnityEngine.UI.Button>().interactable);
        // Together the two ShowAchLeader calls must open both UIs, and ResetAch must report
        // ACHIEVEMENT_ID_2 back at 0 after UnlockAchievement put it at 100.
        string log = host.Run("send GS_Test PostScoreToLeaderboard true\nsend GS_Test UnlockAchievement false\nsend GS_Test ShowAchLeader true\nsend GS_Test ShowAchLeader false\nsend GS_Test ResetAch");
        // The pattern accepts any four-digit score from 2000 to 4999, so the posted score may vary
        // inside that range.
        Assert.Matches("Social: score [234]\\d\\d\\d to LEADERBOARD_ID_1", log);
        Assert.Contains("Social: achievement ACHIEVEMENT_ID_2 at 100", log);
        Assert.Contains("Social: achievements UI would open", log);
        Assert.Contains("Social: leaderboard UI would open", log);
        Assert.Contains("Social: achievement ACHIEVEMENT_ID_2 at 0", log);
    }

    [Fact]
    public void WithNoServiceSetUpNothingSignsIn()
    {
        // The empty setup from CreateInstance has no service chosen; the registered one is kept so
        // it can be put back.
        GS_Social.GS_SocialSetup off = ScriptableObject.CreateInstance<GS_Social.GS_SocialSetup>();
        GS_Social.GS_SocialSetup on = (GS_Social.GS_SocialSetup)Resources.Load("SocialSetup");
        HostRun host = new HostRun();
        // Registered after HostRun is built but before the first wait, so the manager meets the
        // empty setup when it starts; finally restores the real one because Resources is shared by
        // every later test in the process.
        Resources.Register("SocialSetup", off);
        try
        {
            string log = host.Run("wait 0.2\nsend GS_Test Authenticate");
            Assert.DoesNotContain("Social:", log);
            // Nothing was printed by Social, so no call reached it, and the manager still reports
            // not signed in.
            Assert.False(GS_Social.GS_SocialManager.Instance.Authenticated);
        }
        finally { Resources.Register("SocialSetup", on); }
    }

    [Fact]
    public void SmallPiecesMoveSpinFlashAndLayer()
    {
        HostRun host = new HostRun();
        // One second of game time; the positions and angles below are what the scene's movers
        // reach by then.
        host.Run("wait 1");
        Assert.Equal(0.5f, Game.Find("Clouds").transform.position.x, 2);
        Assert.Equal(10f, Game.Find("Logo/Sunburst").transform.eulerAngles.z, 0);
        Transform loader = Game.Find("Loader").transform;
        float before = loader.eulerAngles.z;
        host.Run("wait 0.1");
        // The loader turns 315 degrees in 0.1 s, read modulo 360: from 90 degrees it would stand
        // at 45.
        Assert.Equal((before + 315) % 360, loader.eulerAngles.z, 0);
        Assert.Equal(Color.white, Game.Find("PlayButton/Highlight").GetComponent<UI2DSprite>().color);
        host.Run("wait 0.4");
        // The highlight flashes: white at 1 s, green 0.4 s later.
        Assert.Equal(Color.green, Game.Find("PlayButton/Highlight").GetComponent<UI2DSprite>().color);
        Assert.Equal("UI", Game.Find("Logo").GetComponent<SpriteRenderer>().sortingLayerName);

        Transform car = Game.Find("Road/Car0").transform;
        // Past the right end of the road the car wraps: placed at x 19, one step later it stands
        // at -20.
        car.position = new Vector3(19, -12, 0);
        host.Run("wait 0.1");
        Assert.Equal(-20f, car.position.x);
    }

    [Theory]
    [InlineData(1536, 2048, 1.16f)]
    [InlineData(1080, 1920, 1f)]
    public void ResolutionCheckFitsTheUICameraOnlyOnFourByThree(int width, int height, float size)
    {
        // 1536 by 2048 is the 3:4 shape and gets size 1.16; the 9:16 shape of 1080 by 1920 keeps
        // 1.
        HostRun host = new HostRun(width, height);
        host.Run("wait 0.2");
        Assert.Equal(size, Game.Find("UICamera").GetComponent<Camera>().orthographicSize);
    }

    [Theory]
    [InlineData(ResponseStatus.Success, true)]
    [InlineData(ResponseStatus.SuccessWithStale, true)]
    [InlineData(ResponseStatus.InternalError, false)]
    [InlineData((ResponseStatus)0, false)]
    public void OnlyPositiveStatusesSucceed(ResponseStatus status, bool success)
    {
        // Zero, cast in as a status, must count as failure, like InternalError.
        Assert.Equal(success, CommonTypesUtil.StatusIsSuccess(status));
    }

    [Fact]
    public void APlayerKeepsItsProfile()
    {
        // The Player constructor is not public, so reflection builds it with the three profile
        // values in the order name, id, avatar URL.
        Player player = (Player)Activator.CreateInstance(typeof(Player), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { "Ann", "p1", "http://a/1.png" }, null);
        Assert.Equal("Ann", player.userName);
        Assert.Equal("p1", player.id);
        Assert.Equal("http://a/1.png", player.AvatarURL);
    }
}

public class EverywhereMapPiecesTests
{
    [Fact]
    public void BuyButtonShowsItsErrorForASecondAndCloudsDrift()
    {
        HostRun host = new HostRun("NewPlayer=i:1", "levelsUnlocked=i:5", "dog_00=i:1", "dogFood_00=i:1");
        host.Run("wait 1\nload _LevelSelect\nwait 1");
        // The static instance must be the component on Managers/Vehicles of this scene.
        Assert.Equal(Game.Find("Managers/Vehicles").GetComponent<VehicleManager>(), VehicleManager.instance);
        Transform cloud = Game.Find("UI/Grid/world0/City/Cloud0").transform;
        float x = cloud.localPosition.x;
        host.Run("wait 1");
        // One more second must move the cloud.
        Assert.NotEqual(x, cloud.localPosition.x);

        host.Run("send Managers/Ads OpenShopPanel\nwait 1");
        const string confirm = "UI/ShopPanel/Pets/0Dog/Confirm";
        // The toggle turned on shows its buy button (the toggled object).
        Game.Find(confirm).GetComponent<UIToggle>().value = true;
        Game.Find(confirm + "/Button").SetActive(true);
        host.Run("send " + confirm + "/Button ShowError\nwait 0.5");
        // Half a second in, the error shows and the button sits moved out at local y 1000.
        Assert.True(Game.Find(confirm + "/Error").activeSelf);
        Assert.Equal(1000f, Game.Find(confirm + "/Button").transform.localPosition.y);
        host.Run("wait 0.6");
        // After 1.1 s in all, the error is gone, the button hidden and the toggle back off.
        Assert.False(Game.Find(confirm + "/Error").activeSelf);
        Assert.False(Game.Find(confirm + "/Button").activeSelf);
        Assert.False(Game.Find(confirm).GetComponent<UIToggle>().value);
    }
}
