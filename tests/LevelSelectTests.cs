// _LevelSelect: the level map, world pages, petrol, badges, pets, the business, gifts, the story,
// sound, home and admin (jobs J04 to J15), each through the host as a player would.
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Shared setup for the map tests: the host script that opens the map, save lines for typical
/// progress, and short readers for scene objects and saved values.
/// </summary>
static class LS
{
    /// <summary>
    /// One second on the starting scene, then the map is loaded and given a second.
    /// </summary>
    public const string Open = "wait 1\nload _LevelSelect\nwait 1\n";

    /// <summary>A saved start time (ticks) that many minutes ago.</summary>
    public static string Ago(double minutes) { return "s:" + DateTime.Now.AddMinutes(-minutes).Ticks; }

    /// <summary>Level 30 reached: levels 1-29 with 59 stars, dogs 0 and 3, a bird and a cat, business level 5, $2000, petrol 5 of 8.</summary>
    public static string[] At30(params string[] more)
    {
        // Pet keys carry two-digit indexes. A Free value of 2 leaves that kind's free offer used;
        // the price test sets 1 to bring it back.
        List<string> s = new List<string> { "NewPlayer=i:1", "Cash=i:2000", "MaxPetrol=i:8", "Petrol=i:5", "levelsUnlocked=i:30", "shopLevel=i:5",
            "dog_00=i:1", "dog_03=i:1", "bird_00=i:1", "cat_00=i:1", "dogFood_00=i:1", "birdFood_00=i:1", "catFood_00=i:1", "FreeDog=i:2", "FreeBird=i:2", "FreeCat=i:2",
            "ShopTutorialComplete=i:1", "suburb1=i:1", "suburb2=i:1", "tropica1=i:1", "tropica2=i:1", "bigcity1=i:1", "petAdToken=i:1",
            "GiftFoodCount=i:1", "GiftCoinCount=i:1", "GiftCapitalCount=i:1", "GiftTwoXCount=i:1" };
        // Level i gets i % 3 + 1 stars: 2, 3, 1 repeating, 6 per three levels. Levels 1-27 make
        // 54, and levels 28 and 29 add 2 and 3 for 59.
        for (int i = 1; i <= 29; i++) s.Add("level" + i + "=i:" + (i % 3 + 1));
        s.AddRange(more);
        return s.ToArray();
    }

    /// <summary>World 1 just finished (levelsUnlocked 13) with this star total spread over its 12 levels.</summary>
    public static string[] World1Done(int stars, params string[] more)
    {
        List<string> s = new List<string> { "NewPlayer=i:1", "Cash=i:500", "MaxPetrol=i:8", "Petrol=i:8", "levelsUnlocked=i:13", "shopLevel=i:1", "dog_00=i:1",
            "dogFood_00=i:1", "FreeDog=i:2", "ShopTutorialComplete=i:1", "suburb1=i:1", "suburb2=i:1" };
        // Stars fill from level 1, three each, until the total runs out: for 11, levels 1-3 get 3,
        // level 4 gets 2 and levels 5-12 get 0.
        for (int i = 0; i < 12; i++) s.Add("level" + (i + 1) + "=i:" + Math.Max(0, Math.Min(3, stars - 3 * i)));
        s.AddRange(more);
        return s.ToArray();
    }

    /// <summary>Back on the map from a level, through its pause menu (Menu) or its results (QueBusiness ...).</summary>
    public static string BackFrom(int level, string how = "Menu") { return "load Lv" + level + "\nwait 1\nsend WinPanel " + how + "\nwait 3\n"; }

    public static T C<T>(string path) where T : Component { return Game.Find(path).GetComponent<T>(); }
    public static string Text(string path) { return C<UILabel>(path).text; }
    /// <summary>
    /// activeSelf reads the object's own flag, so a shown child under a hidden parent still counts
    /// as on.
    /// </summary>
    public static bool On(string path) { return Game.Find(path).activeSelf; }
    public static int Pref(string key) { return PlayerPrefs.GetInt(key); }

    /// <summary>What the picture's clip sends when a chapter opens; then the first line is typed.</summary>
    public const string Reveal = "wait 0.5\nsend UI/Story/Panel/Picture NextPicture\nsend UI/Story/Panel/Picture PictureStopped\nwait 3\n";

    /// <summary>A tap each time the line and its voice are done, until the chapter ends; then the closing clip event. Gives the taps.</summary>
    public static int TapToEnd(HostRun host)
    {
        // The first tap is counted before the loop, and each further pass is one more tap, until a
        // tap's output holds the WatchedComic analytics event of a finished chapter. The cap of 40
        // ends a chapter that never finishes, and 40 then fails the tests' exact tap counts.
        int taps = 1;
        while (!host.Run("send UI/Story m_SiftQuote\nwait 3").Contains("WatchedComic") && taps < 40) taps++;
        // The closing clip event, sent by hand, lets the panel close; one second follows.
        host.Run("send UI/Story/Panel/Picture PictureStopped\nwait 1");
        return taps;
    }

    /// <summary>
    /// Matching on "key=" keeps Drop from also removing keys that only start with the same text,
    /// such as level10 when dropping level1.
    /// </summary>
    public static string[] Drop(string[] save, string key) { return save.Where(l => !l.StartsWith(key + "=")).ToArray(); }
}

public class LevelSelectMapTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheMapLoadsAndRunsFromAFreshOrASavedGame(bool saved)
    {
        // The saved run also carries an active TwoX stamp from ten minutes ago and world 1 marked
        // complete, so the map starts with those states live.
        HostRun host = saved ? new HostRun(LS.At30("TwoXActive=i:1", "TwoXStamp=s:" + DateTime.Now.AddMinutes(-10).ToBinary(), "w1_complete=i:1")) : new HostRun();
        // Ten seconds of running, a page turn and the business page must log no exception in
        // either save.
        host.Run("wait 1\nload _LevelSelect\nwait 10\nsend Managers/World WorldRight\nsend Managers/Level HomeShop\nwait 3");
        Assert.DoesNotContain("Exception", host.Log);
        // The fresh game's tank is full at 8 of 8; the saved one keeps its 5.
        Assert.Equal(saved ? "5/8" : "8/8", LS.Text("UI/HUD/Petrol/Count"));
    }

    [Fact]
    public void UnlockedLevelsOpenWithTheirStarsTheNextFlashesAndABetterTotalIsPosted()
    {
        HostRun host = new HostRun(LS.At30());
        host.Run(LS.Open);
        // Level 29 is open, while 31 is locked with no collider. Level 30, the next to play,
        // carries the AnimatedColor that flashes it.
        Assert.True(LS.C<UILabel>("UI/Grid/world3/Window/Lv29/Label").enabled);
        Assert.False(LS.C<UILabel>("UI/Grid/world3/Window/Lv31/Label").enabled);
        Assert.True(LS.C<UI2DSprite>("UI/Grid/world3/Window/Lv31/Lock").enabled);
        Assert.False(LS.C<BoxCollider>("UI/Grid/world3/Window/Lv31").enabled);
        // Stars follow At30: level 2 saved 3 stars, level 3 only 1.
        Assert.True(LS.C<UI2DSprite>("UI/Grid/world1/Window/Lv2/Star2").enabled);
        Assert.False(LS.C<UI2DSprite>("UI/Grid/world1/Window/Lv3/Star1").enabled);
        Assert.NotNull(LS.C<AnimatedColor>("UI/Grid/world3/Window/Lv30/Label"));
        // With no saved best, the 59 stars are posted to a board whose name starts with Star and
        // are saved.
        Assert.Contains("Social: score 59 to Star", host.Log);
        Assert.Equal(59, LS.Pref("totalStars"));

        // A saved best of 80 is above 59, so nothing is posted and 80 stays.
        HostRun worse = new HostRun(LS.At30("totalStars=i:80"));
        worse.Run(LS.Open);
        Assert.DoesNotContain("to Star", worse.Log);
        Assert.Equal(80, LS.Pref("totalStars"));
    }

    [Theory]
    [InlineData(14, "Menu", 2)]
    [InlineData(29, "Menu", 3)]
    [InlineData(20, "QueBusiness", 0)]
    public void BackFromALevelTheMapOpensItsWorld(int level, string how, int world)
    {
        // Twelve levels per world: level 14 opens world 2 and 29 world 3. Leaving through
        // QueBusiness goes to the business page, world 0, where no level window opens.
        HostRun host = new HostRun(LS.At30());
        host.Run(LS.Open + LS.BackFrom(level, how));
        Assert.Equal(world, LevelManager.instance.world);
        // Each world is a page 445 units wide, so world 3 puts the grid at x -1335.
        Assert.Equal(-445 * world, Game.Find("UI/Grid").transform.localPosition.x, 1);
        Assert.Equal(world != 0, LS.On("UI/Grid/world" + world + "/Window"));
    }

    [Theory]
    [InlineData("click UI/HUD/Admin/Unlock")]
    [InlineData("send Managers/Level HAX_Unlock")]
    public void TheAdminButtonsOpenAllLevels(string press)
    {
        HostRun host = new HostRun(LS.At30("Admin=i:1"));
        host.Run(LS.Open + press);
        // Unlock opens all 72 levels, the last of which sits in world 6.
        Assert.Equal(72, LS.Pref("levelsUnlocked"));
        Assert.True(LS.C<BoxCollider>("UI/Grid/world6/Window/Lv72").enabled);
    }

    [Fact]
    public void ThePagesFollowTheGridAndTheIslandsOpenAndCloseTheirWindows()
    {
        HostRun host = new HostRun(LS.At30());
        // One page right from where the map opens with this save is world 2.
        host.Run(LS.Open + "send Managers/World WorldRight\nwait 1");
        Assert.Equal(2, LevelManager.instance.world);
        Assert.True(LS.C<UIToggle>("UI/Toggles/Page2").value);
        Assert.False(LS.C<UIToggle>("UI/Toggles/Page1").value);
        // Turning to world 2 starts its Construct animation, changes the city sound, plays the
        // page sound and enables the left arrow.
        Assert.True(LS.C<Animation>("UI/Grid/world2/Construct").isPlaying);
        Assert.Equal("city_2", LS.C<AudioSource>("Managers/World/City").clip.name);
        Assert.Equal("sfx_20", SoundMaster.me.sfx.lastOneShot.name);
        Assert.True(LS.C<UIButton>("UI/Arrows/Left").isEnabled);

        // Two pages left reach world 0, the business page, where the left arrow is disabled and
        // the city sound turns to the shop's.
        host.Run("send Managers/World WorldLeft\nsend Managers/World WorldLeft\nwait 1");
        Assert.Equal(0, LevelManager.instance.world);
        Assert.False(LS.C<UIButton>("UI/Arrows/Left").isEnabled);
        Assert.Equal("petshop_1", LS.C<AudioSource>("Managers/World/City").clip.name);

        // Tapping an island opens its window with the Appear animation; Exit closes it and makes
        // the island tappable again.
        host.Run("send Managers/World WorldRight\nwait 1\nclick UI/Grid/world1/Island\nwait 1");
        Assert.True(LS.On("UI/Grid/world1/Window"));
        Assert.Equal("Appear", LS.C<Animator>("UI/Grid/world1/Window").state);
        Assert.True(LS.On("UI/Grid/world1/Island/Ship"));
        host.Run("click UI/Grid/world1/Window/Exit\nwait 1");
        Assert.False(LS.On("UI/Grid/world1/Window"));
        Assert.True(LS.C<BoxCollider>("UI/Grid/world1/Island").enabled);

        // A 100-unit swipe moves the map camera to x -100.
        host.Run("swipe 100");
        Assert.Equal(-100, Game.Find("UI/Camera").transform.position.x, 1);
    }

    [Theory]
    [InlineData(5, "Lv30")]
    [InlineData(0, "_LevelSelect")]
    public void TappingAnOpenLevelSpendsPetrolAndLoadsItOrOpensThePetrolPanel(int petrol, string scene)
    {
        // The recovery clock started a minute ago, so no petrol comes back while the map opens.
        HostRun host = new HostRun(LS.At30("Petrol=i:" + petrol, "PetrolRecoveryStartTime=" + LS.Ago(1)));
        host.Run(LS.Open + "click UI/Grid/world3/Island\nwait 1\nclick UI/Grid/world3/Window/Lv30");
        // Petrol 5 becomes 4, Jerry pops, and the level loads within 1.5 s. An empty tank stays at
        // 0, opens the petrol panel and leaves the map in place.
        Assert.Equal(Math.Max(0, petrol - 1), LS.Pref("Petrol"));
        Assert.Equal(petrol > 0 ? "Pop" : "", LS.C<Animator>("UI/Jerry").state);
        Assert.Equal(petrol == 0, LS.On("UI/PetrolPanel"));
        host.Run("wait 1.5");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }
}

public class LevelSelectPetrolTests
{
    [Theory]
    [InlineData(2, 75, "4/8", "14:")]
    [InlineData(2, 300, "8/8", "Full")]
    [InlineData(7, 10, "7/8", "19:")]
    [InlineData(0, 29.5, "0/8", "00:")]
    public void PetrolComesBackEveryThirtyMinutesAway(int petrol, double minutesAway, string count, string timer)
    {
        // Each full 30 minutes away returns one petrol, up to 8, and the timer shows what is left
        // of the running half hour. For example, 2 petrol and 75 minutes give 2 more (4/8) with 15
        // minutes to go, shown as 14:xx. 300 minutes would give 10, stopping at 8 and Full, while
        // 29.5 minutes gives none yet.
        HostRun host = new HostRun(LS.At30("Petrol=i:" + petrol, "PetrolRecoveryStartTime=" + LS.Ago(minutesAway)));
        host.Run(LS.Open);
        Assert.Equal(count, LS.Text("UI/HUD/Petrol/Count"));
        Assert.StartsWith(timer, LS.Text("UI/HUD/Petrol/Timer"));
        Assert.Equal(int.Parse(count.Split('/')[0]), LS.Pref("Petrol"));
        // Unless the tank is full, the saved start moves to the unspent part: 75 minutes away
        // leaves it 75 % 30 = 15 minutes ago, with half a minute allowed for the test's own run.
        if (count != "8/8") Assert.InRange((DateTime.Now - new DateTime(long.Parse(PlayerPrefs.GetString("PetrolRecoveryStartTime")))).TotalMinutes, minutesAway % 30, minutesAway % 30 + 0.5);
    }

    [Fact]
    public void TheCountdownGivesOnePetrolWhilePlaying()
    {
        // Started 29.95 minutes ago, 3 seconds remain, which the open's two seconds plus five
        // cover. One petrol arrives and a fresh 29: countdown begins.
        HostRun host = new HostRun(LS.At30("Petrol=i:6", "PetrolRecoveryStartTime=" + LS.Ago(29.95)));
        host.Run(LS.Open + "wait 5");
        Assert.Equal("7/8", LS.Text("UI/HUD/Petrol/Count"));
        Assert.StartsWith("29:", LS.Text("UI/HUD/Petrol/Timer"));
    }

    [Theory]
    [InlineData("ready", "send Managers/Ads WatchAdForPetrol", 8, 2300)]
    [InlineData("skip", "send Managers/Ads WatchAdForPetrol", 1, 2000)]
    [InlineData("notready", "send Managers/Ads WatchAdForPetrol", 1, 2000)]
    [InlineData("ready", "send Managers/Level HAX_Petrol", 8, 2300)]
    public void ARefillVideoFillsTheTankAndPays300WhenThePanelCloses(string ads, string refill, int petrol, int cash)
    {
        // Petrol is 1 and cash $2000 before. A finished video fills the tank to 8, and the $300
        // reward is checked once the panel has closed. A skipped or unready video changes nothing,
        // and only the unready one shows AdError. The admin refill acts as a finished video.
        HostRun host = new HostRun(LS.At30("Petrol=i:1", "PetrolRecoveryStartTime=" + LS.Ago(1)));
        host.Run(LS.Open + "ads " + ads + "\nsend Managers/Ads OpenPetrolPanel\nwait 1\n" + refill + "\nwait 2");
        Assert.Equal(petrol + "/8", LS.Text("UI/PetrolPanel/Count"));
        Assert.Equal(ads == "notready", LS.On("UI/AdError"));
        host.Run("send Managers/Ads ClosePetrolPanel\nwait 4");
        Assert.False(LS.On("UI/PetrolPanel"));
        Assert.Equal(petrol, LS.Pref("Petrol"));
        Assert.Equal(cash, LS.Pref("Cash"));
        Assert.Equal("$" + cash, LS.Text("UI/HUD/Cash/Label"));
    }
}

public class LevelSelectBadgeTests
{
    [Theory]
    [InlineData(11, -1)]
    [InlineData(12, 0)]
    [InlineData(24, 0)]
    [InlineData(25, 1)]
    [InlineData(29, 1)]
    [InlineData(30, 2)]
    [InlineData(35, 2)]
    [InlineData(36, 3)]
    public void AFinishedWorldsStarTotalGivesItsBadge(int stars, int badge)
    {
        // World 1 holds 12 levels, so 36 stars at most. Under 12 stars gives no badge, 12-24 badge
        // 0, 25-29 badge 1 and 30-35 badge 2. All 36 give badge 3 and the W1_Perfect achievement.
        HostRun host = new HostRun(LS.World1Done(stars));
        host.Run(LS.Open + LS.BackFrom(12));
        // The world is marked complete whatever the stars; only the badge and its Congrats panel
        // need 12 or more.
        Assert.Equal(1, LS.Pref("w1_complete"));
        Assert.Equal(badge >= 0, PlayerPrefs.HasKey("w1_badgeLevel"));
        Assert.Equal(badge >= 0, LS.On("UI/Congrats"));
        if (badge >= 0) Assert.Equal(badge, LS.Pref("w1_badgeLevel"));
        if (badge >= 0) Assert.True(LS.On("UI/Congrats/Rank" + badge));
        Assert.Equal(badge == 3, host.Log.Contains("Social: achievement W1_Perfect at 100"));
    }

    [Fact]
    public void ClosingTheBadgeShowsItAndPlaysTheWorldsOutroOnceThenTheExitFlashesForARating()
    {
        HostRun host = new HostRun(LS.World1Done(30));
        // Continue on the Congrats panel closes it and shows the badge and star total on the
        // world's page.
        host.Run(LS.Open + LS.BackFrom(12) + "send UI/Congrats/Continue Awesome\nwait 2");
        Assert.False(LS.On("UI/Congrats"));
        Assert.True(LS.On("UI/Grid/world1/Badge/World2"));
        Assert.True(LS.On("UI/Grid/world1/Badge/Socket2"));
        Assert.Equal("30/36", LS.Text("UI/Grid/world1/Badge/Stars"));
        // World 1's first completion sends its analytics with the star total and the $500 held.
        Assert.Contains("Analytics: W1 Suburbville Complete {TotalStars=30, Money=500", host.Log);
        // It also opens the outro chapter, saved as seen as suburb3 at once.
        Assert.True(LS.On("UI/Story/Panel"));
        Assert.Equal(1, LS.Pref("suburb3"));

        host.Run(LS.Reveal);
        // The outro takes four taps. Afterwards the world's Exit flashes, and pressing it asks for
        // a rating.
        Assert.Equal(4, LS.TapToEnd(host));
        Assert.True(LevelManager.instance.flashingExit);
        Assert.Contains("RateUs: asks for a rating", host.Run("click UI/Grid/world1/Window/Exit\nwait 1"));

        // A replay at 36 with badge 2 and suburb3 already saved raises the badge to World3 and
        // turns its stars yellow. The completion analytics and the outro do not repeat.
        HostRun better = new HostRun(LS.World1Done(36, "w1_complete=i:1", "w1_badgeLevel=i:2", "w1_totalStar=i:30", "suburb3=i:1"));
        better.Run(LS.Open + LS.BackFrom(12) + "send UI/Congrats/Continue Awesome\nwait 2");
        Assert.True(LS.On("UI/Grid/world1/Badge/World3"));
        Assert.False(LS.On("UI/Grid/world1/Badge/World2"));
        Assert.Equal("36/36", LS.Text("UI/Grid/world1/Badge/Stars"));
        Assert.Equal(Color.yellow, LS.C<UILabel>("UI/Grid/world1/Badge/Stars").color);
        Assert.False(LS.On("UI/Story/Panel"));
        Assert.DoesNotContain("Suburbville Complete", better.Log);
    }
}

public class LevelSelectShopTests
{
    /// <summary>
    /// Two taps through the chat, then the reveal clip's two events sent by hand, then a last tap;
    /// the waits let each step finish.
    /// </summary>
    const string Chat = "wait 1.5\nsend Managers/Shop TappedMessage\nwait 0.5\nsend Managers/Shop TappedMessage\nwait 0.5\n" +
        "send UI/PetChat/Chat/Reveal PetParticle\nsend UI/PetChat/Chat/Reveal PetRevealFinished\nsend Managers/Shop TappedMessage\nwait 2\n";

    [Fact]
    public void BuyingADogWalksTheChatRevealsItSavesItAndRaisesThePay()
    {
        HostRun host = new HostRun(LS.At30());
        // With two dogs owned, the third costs $100 (2000 to 1900), as in the price theory below.
        host.Run(LS.Open + "send Managers/Ads OpenShopPanel\nsend Managers/Shop OpenedShop\nwait 1\nsend Managers/Shop BuyDogs\n" + Chat);
        Assert.Equal(1900, LS.Pref("Cash"));
        // Whichever dog index was drawn, it is the only new dog_ key, and its number indexes the
        // names shown on the reveal and in the shop.
        string bought = PlayerPrefs.All().Select(kv => kv.Key).Single(k => k.StartsWith("dog_") && k != "dog_00" && k != "dog_03");
        int index = int.Parse(bought.Substring(4));
        Assert.Equal(Host.Scenes.dogNames[index], LS.Text("UI/PetChat/Chat/Reveal/Name"));
        Assert.Equal(Host.Scenes.dogNames[index], LS.Text("UI/ShopPanel/Pets/0Dog/Pet" + index + "/Name"));
        Assert.True(LS.On("UI/ShopPanel/Pets/0Dog/Pet" + index + "/Active"));
        // A third dog sets the pay rate to 25, shown with a $75 maximum. The next dog is priced
        // 250, and the Dog3 achievement is reported.
        Assert.Equal(25, LS.Pref("PayRate"));
        Assert.Equal("$25", LS.Text("UI/PayRise/Coin0"));
        Assert.Equal("MAX Income: $75", LS.Text("UI/PayRise/Max"));
        Assert.Equal("250", LS.Text("UI/ShopPanel/Pets/0Dog/Buy/Cost"));
        Assert.Contains("Social: achievement Dog3 at 100", host.Log);

        // Closing the pay rise and the shop hands the new dog to PetManager, which then lists
        // three.
        host.Run("send Managers/Shop _ClosePayRise\nsend Managers/Ads CloseShopPanel\nsend Managers/Shop ClosedShop\nwait 1");
        Assert.False(LS.On("UI/PayRise"));
        Assert.Contains(bought, PetManager.instance.dogNames);
        Assert.Equal(3, PetManager.instance.dogNames.Count);
    }

    [Theory]
    [InlineData("Dog", 2, "Buy", 100)]
    [InlineData("Dog", 11, "Buy", 3500)]
    [InlineData("Bird", 1, "Buy", 200)]
    [InlineData("Cat", 4, "Buy", 750)]
    [InlineData("Dog", 1, "Free", 10)]
    [InlineData("Bird", 0, "Free", 20)]
    [InlineData("Cat", 0, "Free", 30)]
    public void APetsPriceFollowsHowManyAreOwnedAndTheFirstFreeOnesCost10To30(string kind, int owned, string button, int price)
    {
        // All pets are removed and only the owned ones of the kind added back, so the price
        // depends on that count. Two dogs make the next cost 100, eleven 3500, one bird 200 and
        // four cats 750. A Free value of 1 offers the free one at 10, 20 or 30.
        List<string> save = new List<string>(LS.At30("Cash=i:5000", "Free" + kind + "=i:" + (button == "Free" ? 1 : 2)));
        save.RemoveAll(l => l.StartsWith("dog_") || l.StartsWith("bird_") || l.StartsWith("cat_"));
        for (int i = 0; i < owned; i++) save.Add(kind.ToLower() + "_" + i.ToString("00") + "=i:1");
        HostRun host = new HostRun(save.ToArray());
        host.Run(LS.Open + "wait 1");
        // The shop's pet pages are numbered Dog, Bird, Cat, so "012"[1] gives the 1Bird folder.
        Assert.True(LS.On("UI/ShopPanel/Pets/" + "012"[Array.IndexOf(new[] { "Dog", "Bird", "Cat" }, kind)] + kind + "/" + (button == "Free" ? "BuyFree" : "Buy")));
        host.Run("send Managers/Shop " + (button == "Free" ? "Free" + kind : "Buy" + kind + "s") + "\nwait 1");
        Assert.Equal(5000 - price, LS.Pref("Cash"));
    }

    [Fact]
    public void APetForAVideoThenTheCooldownAndTooLittleCashShowsTheError()
    {
        // With only $50, the video pet costs nothing, adds one bird_ key to bird_00 and uses up
        // the ad token.
        HostRun host = new HostRun(LS.At30("Cash=i:50"));
        host.Run(LS.Open + "send Managers/Ads OpenShopPanel\nsend Managers/Shop OpenedShop\nwait 1\nsend Managers/Ads SetBird\nsend Managers/Ads WatchPetAd\n" + Chat);
        Assert.Equal(50, LS.Pref("Cash"));
        Assert.Equal(2, PlayerPrefs.All().Count(kv => kv.Key.StartsWith("bird_")));
        Assert.Equal(0, LS.Pref("petAdToken"));
        // One video pet puts every kind's ad on a cooldown whose timer starts with 00:2; after 30
        // s the buttons and the token come back.
        Assert.True(LS.On("UI/ShopPanel/Pets/2Cat/Ad/Cooldown"));
        Assert.False(LS.C<UIButton>("UI/ShopPanel/Pets/0Dog/Ad").isEnabled);
        Assert.StartsWith("00:2", LS.Text("UI/ShopPanel/Pets/1Bird/Ad/Cooldown/Timer"));
        host.Run("send Managers/Shop _ClosePayRise\nwait 30");
        Assert.True(LS.C<UIButton>("UI/ShopPanel/Pets/0Dog/Ad").isEnabled);
        Assert.Equal(1, LS.Pref("petAdToken"));

        // With $50 a cat is out of reach: the error shows and no cash moves.
        host.Run("send Managers/Shop BuyCats\nwait 0.2");
        Assert.True(LS.On("UI/ShopPanel/Pets/2Cat/Error"));
        Assert.Equal(50, LS.Pref("Cash"));
    }

    [Fact]
    public void TheFirstUpgradeRunsTheShopTutorialItsStoryAndTheGiftFinger()
    {
        // A new business with $450 and nine levels open: the map opens on the business page with
        // the Build finger showing.
        HostRun host = new HostRun("NewPlayer=i:1", "Cash=i:450", "MaxPetrol=i:8", "Petrol=i:8", "levelsUnlocked=i:9", "dog_00=i:1", "dogFood_00=i:1", "suburb1=i:1",
            "suburb2=i:1", "FreeDog=i:2", "GiftFoodCount=i:1", "GiftCoinCount=i:1");
        host.Run(LS.Open + "wait 1");
        Assert.Equal(0, LevelManager.instance.world);
        Assert.True(LS.On("UI/Grid/world0/Finger"));
        Assert.Equal("Build", LS.Text("UI/Grid/world0/Upgrade/Upgrade"));
        // Building level 1 costs $100, marks the shop tutorial done and opens its story, eight
        // taps long.
        host.Run("send Managers/Shop UpgradeShop\nwait 2.5");
        Assert.Equal(1, LS.Pref("shopLevel"));
        Assert.Equal(350, LS.Pref("Cash"));
        Assert.Equal(1, LS.Pref("ShopTutorialComplete"));
        Assert.True(LS.On("UI/Story/Panel"));
        host.Run(LS.Reveal);
        Assert.Equal(8, LS.TapToEnd(host));
        Assert.True(LS.On("UI/Grid/world0/Finger"));
        // After the story, the finger moves to x -150, and the food gift shows ready to collect.
        Assert.Equal(-150, Game.Find("UI/Grid/world0/Finger").transform.localPosition.x, 1);
        Assert.True(LS.On("UI/Grid/world0/Gifts/Food"));
        Assert.Equal("COLLECT!", LS.Text("UI/Grid/world0/Gifts/Food/Label"));

        // The next upgrade plays no story and opens the business window, whose revenue gift reads
        // $40.
        host.Run("send Managers/Shop UpgradeShop\nwait 4");
        Assert.Equal(2, LS.Pref("shopLevel"));
        Assert.False(LS.On("UI/Story/Panel"));
        Assert.True(LS.On("UI/Grid/world0/Window"));
        Assert.Equal("COLLECT: $40", LS.Text("UI/Grid/world0/Gifts/Revenue/Label"));
    }

    [Theory]
    [InlineData(3, 1000, 4, 0)]
    [InlineData(3, 999, 3, 999)]
    [InlineData(11, 12000, 12, 0)]
    [InlineData(12, 50000, 12, 50000)]
    public void AnUpgradeSpendsTheNextLevelsCostUpToLevel12(int level, int cash, int after, int cashAfter)
    {
        // Level 3 to 4 costs exactly $1000. With $999 nothing changes and the error shows. Level
        // 11 to 12 takes all $12000. At 12 the upgrade is refused with the error, and the label
        // reads Maxed!.
        HostRun host = new HostRun(LS.At30("shopLevel=i:" + level, "Cash=i:" + cash));
        host.Run(LS.Open + "send Managers/Level HomeShop\nwait 1\nsend Managers/Shop UpgradeShop\nwait 0.5");
        Assert.Equal(after, LS.Pref("shopLevel"));
        Assert.Equal(cashAfter, LS.Pref("Cash"));
        Assert.Equal(after == level, LS.On("UI/Grid/world0/Upgrade/Error"));
        // Below 12, the label gives the next level's cost: at level 3 it shows shopCosts[4].
        Assert.Equal(after == 12 ? "Maxed!" : "$" + Host.Scenes.shopCosts[after + 1], LS.Text("UI/Grid/world0/Upgrade/Cost"));
    }

    [Fact]
    public void AnUpgradeRefreshesTheBusinessAddsCiviliansAndOpensTheOffice()
    {
        HostRun host = new HostRun(LS.At30("shopLevel=i:3", "Cash=i:1000"));
        host.Run(LS.Open + "send Managers/Level HomeShop\nwait 1");
        // Of 28 civilian slots, level 3 shows 10 and level 4 shows 12.
        Assert.Equal(10, Enumerable.Range(0, 28).Count(i => LS.On("UI/Grid/world0/City/Civ" + i)));
        Assert.False(LS.On("UI/Grid/world0/Gifts/Capital"));
        host.Run("send Managers/Shop UpgradeShop\nwait 5");
        Assert.Equal(12, Enumerable.Range(0, 28).Count(i => LS.On("UI/Grid/world0/City/Civ" + i)));
        // Level 4 swaps the building sprite with a bounce, the vehicle texture and the company
        // list, logs the upgrade, opens the window and shows the capital gift with the finger.
        Assert.Equal("b04", LS.C<UI2DSprite>("UI/Grid/world0/Building").sprite2D.name);
        Assert.Equal("Boing", LS.C<Animator>("UI/Grid/world0/Building").state);
        Assert.Equal("ship04", ShopManager.instance.vehicleMat.mainTexture.name);
        Assert.Equal("04. Pet Parlour", LS.Text("UI/Grid/world0/Window/Company/0Business/Level4/Name"));
        Assert.Contains("Analytics: Upgraded to Lv4", host.Log);
        Assert.True(LS.On("UI/Grid/world0/Window"));
        Assert.True(LS.On("UI/Grid/world0/Gifts/Capital"));
        Assert.True(LS.On("UI/Grid/world0/Finger"));
    }

    [Fact]
    public void BackFromALevelTheEarnedCashFliesInAsCoinsAndCountsUp()
    {
        HostRun host = new HostRun(LS.World1Done(30, "Admin=i:1", "tropica1=i:1", "bird_00=i:1", "birdFood_00=i:1", "w1_complete=i:1", "w1_badgeLevel=i:2", "w1_totalStar=i:30"));
        // Level 13 is won by the cheat, then Continue returns to the map. 1.3 s later the coins
        // are still flying and the HUD still shows the old $500.
        host.Run(LS.Open + "load Lv13\nwait 1\nsend WinPanel Cheat_3Star\nwait 8\nsend WinPanel Continue\nwait 1.3");
        int earned = LS.Pref("cashEarntLast");
        Assert.True(earned > 0);
        Assert.Equal("$500", LS.Text("UI/HUD/Cash/Label"));
        Assert.True(LS.On("UI/Coins/Coin0"));
        // Three more seconds and the HUD has counted up by the earned amount saved in
        // cashEarntLast.
        host.Run("wait 3");
        Assert.Equal("$" + (500 + earned), LS.Text("UI/HUD/Cash/Label"));
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(2, 4)]
    [InlineData(4, 7)]
    [InlineData(6, 10)]
    [InlineData(8, 14)]
    [InlineData(11, 20)]
    public void TheCoinsThatFlyFollowTheAmount(int shopLevel, int coins)
    {
        // The coin gift pays shopIncomes for the business level. The number of flying coins, out
        // of 20 slots, grows with it: 2 at level 1, up to 20 at level 11.
        HostRun host = new HostRun(LS.At30("shopLevel=i:" + shopLevel));
        host.Run(LS.Open + "send Managers/Gift GetCoinGift\nwait 1\nsend UI/GiftPopup ActivateGift\nwait 1");
        Assert.Equal(coins, Enumerable.Range(0, 20).Count(i => LS.On("UI/Coins/Coin" + i)));
        Assert.Equal(2000 + Host.Scenes.shopIncomes[shopLevel], LS.Pref("Cash"));
    }
}

public class LevelSelectGiftTests
{
    [Fact]
    public void TheFourGiftsPayOutAndStartTheirCooldowns()
    {
        // At business level 7, every gift count from At30 is 1.
        HostRun host = new HostRun(LS.At30("shopLevel=i:7"));
        // SackDrop and ActivateGift are the popup clip's events, sent by hand.
        host.Run(LS.Open + "send Managers/Level HomeShop\nwait 1\nsend Managers/Gift GetFoodGift\nwait 1\nsend UI/GiftPopup SackDrop\nsend UI/GiftPopup ActivateGift\nwait 2");
        // A new dog food raises the count to 2, and its key number names the label: dogFood_05
        // would read Meat 5.
        Assert.Equal(2, LS.Pref("dogFoodCount"));
        string food = PlayerPrefs.All().Select(kv => kv.Key).Single(k => k.StartsWith("dogFood_") && k != "dogFood_00");
        Assert.Equal("Meat " + int.Parse(food.Substring(8)), LS.Text("UI/Purchase/Label"));
        Assert.Equal("menu_14", LS.C<AudioSource>("Managers/MenuSound/Sfx").lastOneShot.name);
        // The food gift then waits an hour, its label counting down from 59:.
        Assert.StartsWith("59:", LS.Text("UI/Grid/world0/Gifts/Food/Label"));
        Assert.False(LS.On("UI/Grid/world0/Gifts/Food/Button"));
        host.Run("click UI/Purchase/ButtonPanel/Close\nwait 1");
        Assert.False(LS.On("UI/Purchase"));
        Assert.True(LS.On("UI/Grid/world0/Window"));

        host.Run("send Managers/Gift GetCoinGift\nwait 1.1\nsend UI/GiftPopup ActivateGift\nwait 4");
        // The coin gift at level 7 pays $260 on top of $2000.
        Assert.Equal(2260, LS.Pref("Cash"));
        Assert.Equal("$2260", LS.Text("UI/HUD/Cash/Label"));

        // Twenty seconds of the capital game; the amount raised must be a multiple of 13, and it
        // is paid once both closing steps have run.
        host.Run("send Managers/Gift RunCapital\nwait 20");
        int raised = int.Parse(LS.Text("UI/Capital/Amount").Substring(1));
        Assert.Equal(0, raised % 13);
        host.Run("send Managers/Gift CloseCapital\nwait 4\nsend Managers/Gift FinalCloseCapital");
        Assert.False(LS.On("UI/Capital"));
        Assert.Equal(2260 + raised, LS.Pref("Cash"));
        Assert.Equal("$" + (2260 + raised), LS.Text("UI/HUD/Cash/Label"));

        // The TwoX gift sets TwoXActive and shows the lightning with a half-hour timer.
        host.Run("send Managers/Gift GetTwoXGift\nwait 2");
        Assert.Equal(1, LS.Pref("TwoXActive"));
        Assert.True(LS.On("UI/Grid/world0/Lightning"));
        Assert.StartsWith("29:5", LS.Text("UI/Grid/world0/Lightning/Timer"));
        // Collecting each gift clears its ready count.
        foreach (string key in new[] { "GiftFoodCount", "GiftCoinCount", "GiftCapitalCount", "GiftTwoXCount" }) Assert.Equal(0, LS.Pref(key));
    }

    [Fact]
    public void AFoodGiftWithEveryFoodOfItsKindOwnedGivesNothingAndAFirstCooldownIsSaved()
    {
        // Without GiftCapitalCount, the first open saves a GiftCapitalTime, starting that gift's
        // first cooldown.
        HostRun host = new HostRun(LS.Drop(LS.At30(), "GiftCapitalCount"));
        host.Run(LS.Open);
        Assert.True(PlayerPrefs.HasKey("GiftCapitalTime"));
        // The admin unlock owns every food at once; the gift finds none left before the map reloads.
        host.Run("send Managers/Level HAX_Unlock\nsend Managers/Gift GetFoodGift\nwait 0.5\nsend UI/GiftPopup ActivateGift\nwait 0.3");
        // No food count reaches 13 and no purchase popup opens: the gift had nothing left to give.
        foreach (string kind in new[] { "dog", "bird", "cat" }) Assert.NotEqual(13, LS.Pref(kind + "FoodCount"));
        Assert.False(LS.On("UI/Purchase"));
    }

    [Theory]
    [InlineData("Food", "Food", 59, false)]
    [InlineData("Food", "Food", 61, true)]
    [InlineData("Coin", "Revenue", 89, false)]
    [InlineData("Coin", "Revenue", 91, true)]
    [InlineData("Capital", "Capital", 179, false)]
    [InlineData("Capital", "Capital", 181, true)]
    [InlineData("TwoX", "TwoX", 100, false)]
    [InlineData("TwoX", "TwoX", 361, true)]
    public void AGiftIsReadyAgainOnlyAfterItsCooldown(string key, string gift, double minutesAgo, bool ready)
    {
        // Count 0 with a start time makes the cooldown decide. Food is ready after 61 minutes but
        // not 59, coins after 91 but not 89, and capital after 181 but not 179. TwoX is ready at
        // 361 but not at 100, when its label reads >4 hr. A ready gift shows its button, count 1
        // and a ! or COLLECT label.
        HostRun host = new HostRun(LS.At30("shopLevel=i:7", "Gift" + key + "Count=i:0", "Gift" + key + "Time=" + LS.Ago(minutesAgo)));
        host.Run(LS.Open);
        string label = LS.Text("UI/Grid/world0/Gifts/" + gift + "/Label");
        Assert.Equal(ready, LS.On("UI/Grid/world0/Gifts/" + gift + "/Button"));
        Assert.Equal(ready ? 1 : 0, LS.Pref("Gift" + key + "Count"));
        Assert.Equal(ready, label.Contains("!") || label.StartsWith("COLLECT"));
        if (minutesAgo == 100) Assert.Equal(">4 hr", label);
    }

    [Theory]
    [InlineData(4, "Dog", 0, 10)]
    [InlineData(15, "Bird", -600, 20)]
    [InlineData(28, "Cat", -1200, 30)]
    public void AMilestoneGiftOffersAFreePet(int levels, string kind, float panelX, int price)
    {
        // Reaching 4, 15 or 28 levels with that kind's free flag removed offers the free dog, bird
        // or cat. A gift box appears, the shop button shows an arrow, and the shop scrolls to the
        // kind's page at x 0, -600 or -1200.
        HostRun host = new HostRun(LS.Drop(LS.At30("levelsUnlocked=i:" + levels, "Cash=i:100"), "Free" + kind));
        host.Run(LS.Open);
        Assert.True(LS.On("UI/Gift/Box"));
        // The page index comes from the x: -600 / -600 = 1, the 1Bird folder.
        Assert.True(LS.On("UI/ShopPanel/Pets/" + "012"[(int)panelX / -600] + kind + "/BuyFree"));
        host.Run("click UI/Gift/Box/Button\nwait 1\nsend Managers/Gift HideAll\nwait 1");
        Assert.False(LS.On("UI/Gift/Box"));
        Assert.True(LS.On("UI/HUD/ShopButton/Arrow"));
        host.Run("send Managers/Gift ShopClicked\nsend Managers/Ads OpenShopPanel\nsend Managers/Shop OpenedShop\nwait 1");
        Assert.Equal(panelX, Game.Find("UI/ShopPanel/Pets").transform.localPosition.x, 1);
        host.Run("send Managers/Shop Free" + kind + "\nwait 1");
        // The free pet costs 10, 20 or 30 of the $100.
        Assert.Equal(100 - price, LS.Pref("Cash"));
    }
}

public class LevelSelectStoryTests
{
    [Fact]
    public void AWorldsFirstVisitPlaysItsChapterLineByLineWithVoiceThenOpensTheWorld()
    {
        // Without suburb1 saved, tapping world 1's island plays its first chapter, and the window
        // does not open yet.
        HostRun host = new HostRun(LS.Drop(LS.At30(), "suburb1"));
        host.Run(LS.Open + "click UI/Grid/world1/Island\nwait 0.5\nsend UI/Story/Panel/Picture NextPicture\nsend UI/Story/Panel/Picture PictureStopped\nwait 1");
        Assert.Equal(1, LS.Pref("suburb1"));
        Assert.False(LS.On("UI/Grid/world1/Window"));
        // The first picture is up and the first line is being typed: it starts right but is not
        // yet the full line.
        Assert.Equal("00", LS.C<UI2DSprite>("UI/Story/Panel/Picture").sprite2D.name);
        Assert.StartsWith("I'm A", LS.Text("UI/Story/Panel/TextArea/Text"));
        Assert.NotEqual(LevelSelectStoryTests.First, LS.Text("UI/Story/Panel/TextArea/Text"));
        Assert.Equal("vo01", LS.C<AudioSource>("UI/Story/Voice").clip.name);
        // A tap during typing completes the line at once; the progress bar is past half by then.
        host.Run("send UI/Story m_SiftQuote");
        Assert.Equal(LevelSelectStoryTests.First, LS.Text("UI/Story/Panel/TextArea/Text"));
        Assert.True(LS.C<UIProgressBar>("UI/Story/Panel/Progress").value > 0.5f);
        // The next tap moves to line two and its voice. Turbo shows 2x and raises the voice pitch
        // to 1.5.
        host.Run("wait 1\nsend UI/Story m_SiftQuote\nsend UI/Story ToggleTurbo\nwait 3");
        Assert.Equal("vo02", LS.C<AudioSource>("UI/Story/Voice").clip.name);
        Assert.Equal("My friends and family thought running a business would hinder my life,", LS.Text("UI/Story/Panel/TextArea/Text"));
        Assert.Equal("2x", LS.Text("UI/Story/Panel/Turbo/Label"));
        Assert.Equal(1.5f, LS.C<AudioSource>("UI/Story/Voice").pitch);
        // Five taps end the chapter; the pitch returns to 1, the panel closes and the world's
        // window opens.
        Assert.Equal(5, LS.TapToEnd(host));
        Assert.Equal(1f, LS.C<AudioSource>("UI/Story/Voice").pitch);
        Assert.False(LS.On("UI/Story/Panel"));
        Assert.True(LS.On("UI/Grid/world1/Window"));
    }

    const string First = "I'm Aphelia Ellis and this is the story of how I started my pet care business.";

    [Theory]
    [InlineData("s1", First, "See?! Ambitious!", 6)]
    [InlineData("s2", "I received a call from PetCorp regarding my Pet Care license.", "A few more jobs solved that problem!", 7)]
    [InlineData("t3", "I finally got a chance to meet with Bart's boss, Mr Cocheman!\u0020You can just tell he was a very smart man.", "A tough decision indeed...", 12)]
    [InlineData("r2", "Everyone here, lived together as one big family.", "I’m not giving up yet, but it looks like it’s still\u0020gonna be InstaRamen for the next few days…", 6)]
    [InlineData("d2", "Whilst our team worked away on preparing the festival,\u0020I received a call from one of our investors,", "Life...\u0020why you do this?!", 7)]
    public void AReplayButtonPlaysItsChaptersLinesAndNoFollowUp(string button, string first, string last, int lines)
    {
        // Each replay button plays a whole chapter from its first line to its last in the given
        // number of taps. Afterwards no world window opens and no exit flashes.
        HostRun host = new HostRun(LS.At30());
        host.Run(LS.Open + "send UI/Story " + button + "\n" + LS.Reveal);
        Assert.Equal(first, LS.Text("UI/Story/Panel/TextArea/Text"));
        Assert.Equal(lines, LS.TapToEnd(host));
        Assert.Equal(last, LS.Text("UI/Story/Panel/TextArea/Text"));
        Assert.False(LS.On("UI/Grid/world1/Window"));
        Assert.False(LevelManager.instance.flashingExit);
    }

    [Fact]
    public void AFinishedReplayLeavesTheNextFirstVisitItsFollowUp()
    {
        HostRun host = new HostRun(LS.Drop(LS.At30(), "tropica1"));
        // A finished s1 replay must not count as world 2's first visit: tapping that island
        // afterwards still plays its chapter, then opens the window.
        host.Run(LS.Open + "send UI/Story s1\n" + LS.Reveal);
        LS.TapToEnd(host);
        host.Run("wait 3\nsend Managers/World WorldRight\nwait 1\nclick UI/Grid/world2/Island\n" + LS.Reveal);
        LS.TapToEnd(host);
        Assert.Equal(1, LS.Pref("tropica1"));
        Assert.True(LS.On("UI/Grid/world2/Window"));
    }

    [Theory]
    [InlineData(59, false)]
    [InlineData(61, true)]
    public void WorldSixsOpeningChapterWaitsForItsFirstLevel(int levels, bool plays)
    {
        // World 6's opening chapter, saved as dream1, plays on the island tap with 61 levels open
        // but not with 59.
        HostRun host = new HostRun(LS.At30("levelsUnlocked=i:" + levels, "bigcity2=i:1", "skyrose2=i:1", "winter2=i:1"));
        // Five pages right, then a tap on world 6's island.
        host.Run(LS.Open + string.Concat(Enumerable.Repeat("send Managers/World WorldRight\n", 5)) + "wait 1\nclick UI/Grid/world6/Island\nwait 1");
        Assert.Equal(plays, PlayerPrefs.HasKey("dream1"));
        Assert.Equal(plays, LS.On("UI/Story/Panel"));
    }

    [Theory]
    [InlineData(6, "", "")]
    [InlineData(7, "", "suburb2")]
    [InlineData(30, "", "suburb2")]
    [InlineData(19, "suburb2", "tropica2")]
    [InlineData(55, "suburb2 tropica2 bigcity2 skyrose2", "winter2")]
    [InlineData(67, "suburb2 tropica2 bigcity2 skyrose2 winter2", "dream2")]
    [InlineData(66, "suburb2 tropica2 bigcity2 skyrose2 winter2", "")]
    public void TheMidWorldChaptersStartByThemselvesOneAtATime(int levels, string seen, string chapter)
    {
        // Mid-world chapters start on their own as levels open, one at a time. With 7 or 30 levels
        // open suburb2 starts, and with 19 and suburb2 seen, tropica2 starts. With five seen, 67
        // levels bring dream2 but 66 bring nothing, and 6 levels bring none.
        string[] save = LS.At30("levelsUnlocked=i:" + levels);
        // suburb2 and tropica2 are dropped from At30 first, then exactly the seen chapters are
        // added.
        save = LS.Drop(LS.Drop(save, "suburb2"), "tropica2").Concat(seen.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(k => k + "=i:1")).ToArray();
        HostRun host = new HostRun(save);
        host.Run(LS.Open);
        Assert.Equal(chapter != "", LS.On("UI/Story/Panel"));
        // The six mid-world keys saved must be the seen ones plus the one started.
        Assert.Equal(seen.Split(' ', StringSplitOptions.RemoveEmptyEntries).Length + (chapter != "" ? 1 : 0), new[] { "suburb2", "tropica2", "bigcity2", "skyrose2", "winter2", "dream2" }.Count(PlayerPrefs.HasKey));
        if (chapter != "") Assert.Equal(1, LS.Pref(chapter));
    }

    [Fact]
    public void TheLastChapterEndsInTheCredits()
    {
        // All 72 levels have 3 stars each and every mid-world chapter is seen, so coming back from
        // level 72 finishes world 6 with W6_Perfect.
        List<string> save = new List<string> { "NewPlayer=i:1", "Cash=i:5000", "MaxPetrol=i:8", "Petrol=i:8", "levelsUnlocked=i:73", "dog_00=i:1", "bird_00=i:1", "cat_00=i:1",
            "ShopTutorialComplete=i:1", "shopLevel=i:12", "FreeDog=i:2", "FreeBird=i:2", "FreeCat=i:2", "suburb2=i:1", "tropica2=i:1", "bigcity2=i:1", "skyrose2=i:1", "winter2=i:1", "dream2=i:1" };
        for (int i = 1; i <= 72; i++) save.Add("level" + i + "=i:3");
        HostRun host = new HostRun(save.ToArray());
        host.Run(LS.Open + LS.BackFrom(72) + "send UI/Congrats/Continue Awesome\nwait 2\n" + LS.Reveal);
        Assert.Contains("Social: achievement W6_Perfect at 100", host.Log);
        // The final chapter takes 30 taps and ends on its last line; 14 more seconds move on to
        // the credits.
        Assert.Equal(30, LS.TapToEnd(host));
        Assert.Equal("At the same time,\u0020my love story was just about to begin but.... that's a story for another day.", LS.Text("UI/Story/Panel/TextArea/Text"));
        host.Run("wait 14");
        Assert.Equal("_Credits", SceneManager.GetActiveScene().name);
    }
}

public class LevelSelectSoundTests
{
    [Fact]
    public void TheShopMusicRisesOnTheBusinessPageAPetPlaysItsCloseUpAndTheTogglesAreSaved()
    {
        HostRun host = new HostRun(LS.At30());
        host.Run(LS.Open);
        // On the map the main music plays, and the PetCorp source is silent until the business
        // page, where it rises to full.
        Assert.Equal("menuMusic", SoundMaster.me.bgm.clip.name);
        Assert.True(LS.C<AudioSource>("Managers/MenuSound/PetCorp").volume <= 0);
        host.Run("send Managers/Level HomeShop\nwait 1");
        Assert.True(LS.C<AudioSource>("Managers/MenuSound/PetCorp").volume >= 1);

        // A pet's PlaySound plays its close-up clip, tints it green and turns off its collider; 2
        // s later it is white and tappable again.
        host.Run("send Managers/Ads OpenShopPanel\nwait 0.5\nsend UI/ShopPanel/Pets/1Bird/Pet0/Active PlaySound\nwait 0.3");
        Assert.Equal("bird_0", LS.C<AudioSource>("Managers/MenuSound/Upgrader").clip.name);
        Assert.Equal(Color.green, LS.C<UI2DSprite>("UI/ShopPanel/Pets/1Bird/Pet0/Active").color);
        Assert.False(LS.C<BoxCollider>("UI/ShopPanel/Pets/1Bird/Pet0/Active").enabled);
        host.Run("wait 2");
        Assert.Equal(Color.white, LS.C<UI2DSprite>("UI/ShopPanel/Pets/1Bird/Pet0/Active").color);
        Assert.True(LS.C<BoxCollider>("UI/ShopPanel/Pets/1Bird/Pet0/Active").enabled);

        // Both toggles off are saved as 0 and survive the map reload: the music is muted and the
        // PetCorp and story voice sources are disabled.
        host.Run("send SoundMaster ToggleBGM\nsend SoundMaster ToggleSFX\nload _LevelSelect\nwait 1");
        Assert.Equal(0, LS.Pref("bgmOn") + LS.Pref("sfxOn"));
        Assert.True(SoundMaster.me.bgm.mute);
        Assert.False(LS.C<AudioSource>("Managers/MenuSound/PetCorp").enabled);
        Assert.False(LS.C<AudioSource>("UI/Story/Voice").enabled);
        // Starting a level switches the music to levelMusic.
        host.Run("click UI/Grid/world3/Island\nwait 1\nclick UI/Grid/world3/Window/Lv30\nwait 1");
        Assert.Equal("levelMusic", SoundMaster.me.bgm.clip.name);
    }
}

public class LevelSelectHomeTests
{
    [Fact]
    public void HomeGoesBackToTheMenuWithANewSoundMasterAndTheAdminButtonsPayAndReset()
    {
        HostRun host = new HostRun(LS.At30());
        // The admin money button adds $1000 to the saved $2000.
        host.Run(LS.Open + "send Managers/Level HAX_Money\nwait 0.5");
        Assert.Equal(3000, LS.Pref("Cash"));
        Assert.Equal("$3000", LS.Text("UI/HUD/Cash/Label"));
        SoundMaster old = SoundMaster.me;
        // Back returns to _MainMenu with another SoundMaster. NotSame checks it is a new object,
        // and the bool check that it is not destroyed.
        host.Run("click UI/HUD/Back\nwait 1");
        Assert.Equal("_MainMenu", SceneManager.GetActiveScene().name);
        Assert.NotSame(old, SoundMaster.me);
        Assert.True(SoundMaster.me);

        // The admin reset returns to the menu and wipes the save back to a new player: no cash,
        // one level open and no level stars. It logs the NewPlayer event.
        host.Run("load _LevelSelect\nwait 1\nsend Managers/Level HAX_Reset\nwait 2");
        Assert.Equal("_MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(0, LS.Pref("Cash"));
        Assert.Equal(1, LS.Pref("levelsUnlocked"));
        Assert.False(PlayerPrefs.HasKey("level1"));
        Assert.Contains("Analytics: NewPlayer", host.Log);
    }
}
