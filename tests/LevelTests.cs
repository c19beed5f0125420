// The level jobs J16 to J23 and the rules they rest on, each taken through the host as a player would.
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Shared helpers for every test class below: they build a HostRun from a seeded save, drive a
/// level with the host's newline-separated command script, and read results back from the printed
/// text.
/// </summary>
static class Lv
{
    /// <summary>A set-up save with a dog, a bird and a cat and their foods; extra lines override.</summary>
    public static HostRun Host(params string[] extra)
    {
        // Each entry is "key=type:value"; "i:" entries are integers. The keys give the player
        // eight petrol, all 72 levels open, and one owned dog, bird and cat with their foods.
        string[] save = { "NewPlayer=i:1", "Petrol=i:8", "MaxPetrol=i:8", "PayRate=i:5", "levelsUnlocked=i:72", "Cash=i:0",
            "dog_00=i:1", "dogFood_00=i:1", "bird_00=i:1", "birdFood_00=i:1", "cat_00=i:1", "catFood_00=i:1" };
        System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
        foreach (string s in save)
            if (System.Array.FindIndex(extra, e => e.Split('=')[0] == s.Split('=')[0]) < 0) lines.Add(s);
        // Extras go after the kept defaults, so extra lines with new keys such as "level30=i:2"
        // are simply added to the save.
        lines.AddRange(extra);
        return new HostRun(lines.ToArray());
    }

    /// <summary>The map once (it holds the shop and the pets), then the level.</summary>
    public static string Play(this HostRun host, int level, string script)
    {
        // The map scene is loaded before the level, and the waits give each scene time to start.
        // Play(5, ...) sends "load Lv5", so level numbers map directly to scene names.
        return host.Run("wait 1\nload _LevelSelect\nwait 1\nload Lv" + level + "\nwait 2\n" + script);
    }

    /// <summary>
    /// The same click both opens and closes the dispenser in the tests below. The trailing newline
    /// lets it be joined in front of any other command.
    /// </summary>
    public const string OpenDispenser = "click Dispenser\n";

    /// <summary>The last value printed for a saved key (prefs) or a shown field (show).</summary>
    public static string Value(string output, string key)
    {
        // Multiline makes ^ and $ apply to each printed line, and leading spaces are allowed, so
        // both prefs lines and indented fields match. The escape lets keys such as "level30" or
        // field names contain regex characters.
        MatchCollection m = Regex.Matches(output, @"^\s*" + Regex.Escape(key) + @" = (.*)$", RegexOptions.Multiline);
        // The last match wins, so after several prints of the same key the latest value is
        // returned. For example, "Cash = 0" followed later by "Cash = 15" gives "15". Trim also
        // drops a trailing carriage return that "(.*)" would keep.
        return m.Count == 0 ? null : m[m.Count - 1].Groups[1].Value.Trim();
    }

    /// <summary>
    /// A key that was never printed counts as 0. A printed value that is not an integer makes
    /// int.Parse throw.
    /// </summary>
    public static int Int(string output, string key) { return int.Parse(Value(output, key) ?? "0"); }

    /// <summary>The drawn lines that hold points.</summary>
    public static int DrawnLines()
    {
        // Only active objects tagged "Line" are found, and any line whose collider has an empty
        // point array (a deleted line) is left out of the count.
        return System.Linq.Enumerable.Count(UnityEngine.GameObject.FindGameObjectsWithTag("Line"), l => l.GetComponent<UnityEngine.EdgeCollider2D>().points.Length > 0);
    }

    public static bool Active(string output, string path)
    {
        // Shown objects print as "path tag ...", but inactive ones print "path (inactive) tag
        // ...", so only an active object matches here. This relies on the path being at the start
        // of its output line.
        return Regex.IsMatch(output, "^" + Regex.Escape(path) + " tag", RegexOptions.Multiline);
    }
}

/// <summary>
/// Line drawing, double-tap delete, undo and delete charges, all on levels 5 and 6.
/// </summary>
public class LevelDrawingTests
{
    [Fact]
    public void DragDrawsALineThatADoubleTapDeletesAndUndoClears()
    {
        HostRun host = Lv.Host();
        // A horizontal drag from x 200 to 700 at screen y 800 must give collider points that start
        // at (-7.3, -3.4) and end at (3.4, -3.4) in world units.
        string drawn = host.Play(5, "mouse down 200 800\nmouse drag 300 800\nmouse drag 500 800\nmouse drag 700 800\nmouse up 700 800\nwait 1\nshow VectorCanvas/DrawnLine");
        Assert.Contains("VectorCanvas/DrawnLine tag Line", drawn);
        Assert.Matches(@"points = \[\(-7\.3, -3\.4\), .*\(3\.4, -3\.4\)\]", drawn);
        // Two taps at x 400 land on the middle of the line just drawn. The later prints check that
        // the delete counter, the line's collider and the charge image all reacted.
        string deleted = host.Run("mouse down 400 800\nmouse up 400 800\nmouse down 400 800\nmouse up 400 800\nwait 1\nshow LineDrawer\nshow VectorCanvas/DrawnLine\nshow UI/Delete/Charge2");
        // One delete takes one charge, leaving 2.
        Assert.Equal("2", Lv.Value(deleted, "deleteCount"));
        Assert.Contains("EdgeCollider2D (disabled)", deleted);
        Assert.Contains("points = []", deleted);
        // After one delete, the Charge2 image is still enabled.
        Assert.DoesNotContain("Image (disabled)", deleted);
        // A second stroke at y 1200 is undone at once, and then delete mode is toggled. The
        // highlight and the deleteMode flag must both follow the toggle.
        string undone = host.Run("mouse down 200 1200\nmouse drag 400 1200\nmouse drag 700 1200\nmouse up 700 1200\nsend LineDrawer UndoLine\nsend LineDrawer DeleteToggle\nshow UI/Delete/Highlight\nshow LineDrawer");
        Assert.True(Lv.Active(undone, "UI/Delete/Highlight"));
        Assert.Equal("True", Lv.Value(undone, "deleteMode"));
        // host.Log holds everything from every Run on this host, so this checks the whole test,
        // not just the last script.
        Assert.DoesNotContain("Exception", host.Log);
    }

    [Fact]
    public void ThreeDeleteChargesThenOnlyAWarning()
    {
        HostRun host = Lv.Host();
        string script = "";
        // Four separate lines are drawn at screen heights 400, 700, 1000 and 1300, one second
        // apart.
        foreach (int y in new[] { 400, 700, 1000, 1300 })
            script += $"mouse down 200 {y}\nmouse drag 400 {y}\nmouse drag 600 {y}\nmouse drag 800 {y}\nmouse up 800 {y}\nwait 1\n";
        // Each line then gets a double tap at x 500. That makes four deletes against three
        // charges, so the last one must only raise the warning.
        foreach (int y in new[] { 400, 700, 1000, 1300 })
            script += $"mouse down 500 {y}\nmouse up 500 {y}\nmouse down 500 {y}\nmouse up 500 {y}\nwait 1\n";
        string output = host.Play(5, script + "show LineDrawer\nshow UI/DeleteWarning");
        Assert.Equal("0", Lv.Value(output, "deleteCount"));
        Assert.True(Lv.Active(output, "UI/DeleteWarning"));
    }

    [Fact]
    public void AStrokeHeldWhileTheTutorialLineLandsKeepsItsSlotAndTheHundredthStrokeIsNotKept()
    {
        HostRun host = Lv.Host();
        // The tutorial line lands while the stroke is held: undo then takes the stroke.
        host.Play(6, "mouse down 200 800\nmouse drag 400 800\nwait 1\nmouse drag 600 800\nmouse drag 800 800\nmouse up 800 800\nwait 1\nsend LineDrawer UndoLine");
        // Only the tutorial line still has points, which shows the undo removed the held stroke
        // and not the line that landed during it.
        Assert.Equal(1, Lv.DrawnLines());

        string script = "load Lv5\nwait 2\n";
        // 101 identical strokes are drawn on level 5 with no waits between them.
        for (int i = 0; i < 101; i++) script += "mouse down 200 700\nmouse drag 400 700\nmouse drag 600 700\nmouse drag 800 700\nmouse up 800 700\n";
        host.Run(script);
        // After 101 strokes, 99 lines with points remain.
        Assert.Equal(99, Lv.DrawnLines());
        Assert.DoesNotContain("Exception", host.Log);
    }
}

/// <summary>
/// Dispenser opening and closing, the food rate, clogging, the three tanks and the hints, mostly on
/// level 5.
/// </summary>
public class LevelDispenserTests
{
    [Fact]
    public void TapOpensTheDispenserFoodDropsAndAClogShowsError()
    {
        HostRun host = Lv.Host();
        string open = host.Play(5, Lv.OpenDispenser + "wait 1.1\nshow Dispenser\nshow Sugar(Clone)");
        Assert.Equal("True", Lv.Value(open, "dispense"));
        // The tanks start at 10 each, and the third slot is drained first. Three units are gone
        // after 1.1 s because food comes out on opening and then at 0.5 s and 1.0 s.
        Assert.Equal("[10, 10, 7]", Lv.Value(open, "bloodBarAmount"));
        Assert.Contains("Sugar(Clone) tag", open);
        // A tap closes at once: the food that was waiting is not made, its unit stays in the tank.
        string closed = host.Run(Lv.OpenDispenser + "wait 2\nshow Dispenser\nscreen");
        Assert.Equal("False", Lv.Value(closed, "dispense"));
        Assert.Contains("Dispenser/Count: 8", closed);
        // Closed and opened again within a wait: still one food every half second.
        string again = host.Run(Lv.OpenDispenser + "wait 0.2\n" + Lv.OpenDispenser + Lv.OpenDispenser + "wait 1.1\nshow Dispenser");
        // The half-second rate holds across a quick close and reopen, which this reading checks.
        Assert.Equal("[10, 10, 5]", Lv.Value(again, "bloodBarAmount"));

        // Three foods touch the dispenser's mouth half a second apart; "#2" and "#3" name the
        // later clones. After 2.5 s the counter must read Error and the dispenser must be closed.
        string clog = host.Run("load Lv5\nwait 2\n" + Lv.OpenDispenser + "wait 0.6\ncontact Dispenser/Mouth Sugar(Clone)\nwait 0.5\ncontact Dispenser/Mouth Sugar(Clone)#2\nwait 0.5\ncontact Dispenser/Mouth Sugar(Clone)#3\nwait 2.5\nscreen\nshow Dispenser");
        Assert.Contains("Dispenser/Count: Error", clog);
        Assert.Equal("False", Lv.Value(clog, "dispense"));
        Assert.DoesNotContain("Exception", host.Log);
    }

    [Fact]
    public void TanksRunTwoToZeroWithBlinkAndShakeAndRefuseWhenEmpty()
    {
        HostRun host = Lv.Host();
        // A tank holds the pets' need (10): ten foods, then the dispenser closes; reopening moves on.
        string first = host.Play(5, Lv.OpenDispenser + "wait 6\nshow Dispenser");
        Assert.Equal("[10, 10, 0]", Lv.Value(first, "bloodBarAmount"));
        // currentTank names the slot that was last drained. Slot 2 empties first, giving [10, 10,
        // 0], then slot 1, then slot 0.
        Assert.Equal("2", Lv.Value(first, "currentTank"));
        string second = host.Run(Lv.OpenDispenser + "wait 0.1\nshow Dispenser/Light2\nshow Dispenser\nwait 6\nshow Dispenser");
        // 0.1 s after the second tank starts, its light reads pure red.
        Assert.Contains("color = RGBA(1.000, 0.000, 0.000, 1.000)", second);
        Assert.Equal("[10, 0, 0]", Lv.Value(second, "bloodBarAmount"));
        Assert.Equal("1", Lv.Value(second, "currentTank"));
        // The tank is given 6.5 s to empty, and then one more tap is sent. With every slot at 0,
        // the dispenser must stay closed.
        string last = host.Run(Lv.OpenDispenser + "wait 6.5\n" + Lv.OpenDispenser + "wait 0.5\nshow Dispenser");
        Assert.Equal("[0, 0, 0]", Lv.Value(last, "bloodBarAmount"));
        Assert.Equal("0", Lv.Value(last, "currentTank"));
        Assert.Equal("False", Lv.Value(last, "dispense"));
        // Two quick taps on the empty dispenser: it shakes and comes back to its place.
        Assert.Contains("Dispenser tag Untagged at (0.0, 15.0, 0.0)", host.Run(Lv.OpenDispenser + Lv.OpenDispenser + "wait 1\nshow Dispenser"));
    }

    [Fact]
    public void RetapAndArrowHintsOnTheEarlyLevels()
    {
        HostRun host = Lv.Host();
        // The first tank empties and closes: the retap hint 2 s later, gone on the next tap.
        string retap = host.Play(3, Lv.OpenDispenser + "wait 8.1\nshow Dispenser/RetapHint");
        Assert.True(Lv.Active(retap, "Dispenser/RetapHint"));
        Assert.Contains("Dispenser/RetapHint (inactive)", host.Run(Lv.OpenDispenser + "show Dispenser/RetapHint"));
        // Closed by a tap: the arrow a second later, gone when it opens again.
        string arrow = host.Run("wait 1\n" + Lv.OpenDispenser + "wait 1.1\nshow Dispenser/ArrowHint");
        Assert.True(Lv.Active(arrow, "Dispenser/ArrowHint"));
        Assert.Contains("Dispenser/ArrowHint (inactive)", host.Run(Lv.OpenDispenser + "show Dispenser/ArrowHint"));
    }
}

/// <summary>
/// Pet spawning, food looks, and what clouds, lines, gates and pets do to a food, all on level 28.
/// </summary>
public class LevelFeedingTests
{
    [Fact]
    public void OwnedPetsSpawnFoodWearsOwnedSpritesAndLinesAndCloudsTakeFood()
    {
        HostRun host = Lv.Host();
        // The script prints the food lists and the three pets, opens the dispenser, then makes the
        // first food touch the Cloud.
        string output = host.Play(28, "show FoodMaster\nshow Pets/dog_00(Clone)\nshow Pets/bird_00(Clone)\nshow Pets/cat_00(Clone)\n" + Lv.OpenDispenser + "wait 0.6\nshow Sugar(Clone)\ncontact Sugar(Clone) Cloud\nwait 0.3\nshow Cloud/Sugar(Clone)");
        // Only the owned cat food, number 0, is in the cat's list.
        Assert.Equal("[0]", Lv.Value(output, "catFoodList"));
        Assert.True(Lv.Active(output, "Pets/bird_00(Clone)") && Lv.Active(output, "Pets/cat_00(Clone)") && Lv.Active(output, "Pets/dog_00(Clone)"));
        Assert.Contains("sprite = meat_0", output);
        // Touching the Cloud makes the food a child of Cloud, so it prints under the path
        // "Cloud/Sugar(Clone)".
        Assert.True(Lv.Active(output, "Cloud/Sugar(Clone)"));

        // Level 28 is reloaded for a fresh scene. A line is drawn, and then a food is made to
        // touch that drawn line.
        string line = host.Run("load Lv28\nwait 2\nmouse down 200 800\nmouse drag 400 800\nmouse drag 600 800\nmouse drag 800 800\nmouse up 800 800\n" +
            Lv.OpenDispenser + "wait 0.6\ncontact Sugar(Clone) VectorCanvas/DrawnLine\nshow Sugar(Clone)\nshow LineDrawer/parti3");
        // The food that hit the line must be inactive and parked at y 1000, and the line's parti3
        // particles must be playing.
        Assert.Contains("(inactive) tag Untagged at (0.0, 1000.0, 0.0)", line);
        Assert.Equal("True", Lv.Value(line, "isPlaying"));
        Assert.DoesNotContain("Exception", host.Log);
    }

    /// <summary>
    /// Each row gives a pet, an optional gate to pass first, and the pet's need afterwards. It
    /// starts from 10 and drops to 9 only when the food suits that pet.
    /// </summary>
    [Theory]
    [InlineData("dog_00", "", 9)]
    [InlineData("bird_00", "", 10)]
    [InlineData("bird_00", "Changers/Grain", 9)]
    [InlineData("cat_00", "Changers/Grain", 10)]
    [InlineData("cat_00", "Changers/Fish", 9)]
    [InlineData("dog_00", "Changers/Fish", 10)]
    public void EachPetEatsOnlyItsOwnFood(string pet, string changer, int needAfter)
    {
        HostRun host = Lv.Host();
        // When a gate is given, the food touches it before the pet, so the pet gets the converted
        // food.
        string output = host.Play(28, Lv.OpenDispenser + "wait 0.6\n" + (changer == "" ? "" : "contact Sugar(Clone) " + changer + "\n") +
            "contact Sugar(Clone) Pets/" + pet + "(Clone)\nwait 1\nshow Pets/" + pet + "(Clone)");
        // Reading the rows: plain Sugar feeds only the dog, Grain feeds only the bird, and Fish
        // feeds only the cat.
        Assert.Equal(needAfter.ToString(), Lv.Value(output, "m_need"));
    }

    [Fact]
    public void AVegetableGateGivesTheBirdsGrain()
    {
        HostRun host = Lv.Host();
        host.Play(28, "");
        // The Grain gate's food field is set to vege directly, between the two host runs, before
        // the food is sent through it.
        Host.Game.Find("Changers/Grain").GetComponent<Changer>().food = Changer.foods.vege;
        string output = host.Run(Lv.OpenDispenser + "wait 0.6\ncontact Sugar(Clone) Changers/Grain\ncontact Sugar(Clone) Pets/bird_00(Clone)\nwait 1\nshow Pets/bird_00(Clone)");
        // The bird's need drops to 9, so food from a vege gate counts as bird food.
        Assert.Equal("9", Lv.Value(output, "m_need"));
    }
}

public class LevelPiecesTests
{
    [Fact]
    public void CannonTeleportFanPitTiltAndIpxMoveTheFoodOrTheWorld()
    {
        HostRun host = Lv.Host();
        // On level 6, a food touching the Cannon must be moved to (-3.3, 2.7).
        string cannon = host.Play(6, Lv.OpenDispenser + "wait 0.6\ncontact Sugar(Clone) Cannon\nshow Sugar(Clone)");
        Assert.Contains("Sugar(Clone) tag Untagged at (-3.3, 2.7, 0.0)", cannon);
        Assert.Equal("\"Shoot\"", Lv.Value(host.Run("show Cannon"), "state"));
        // (14.1, 14.1) is a 45-degree shot of about 20 units per second, since 14.1 times the
        // square root of 2 is about 19.9.
        Assert.Equal("(14.1, 14.1)", Lv.Value(cannon, "velocity"));
        // The show of Teleport/Output comes last, so the "state" read below is the output's own
        // state.
        string teleport = host.Run("load Lv5\nwait 2\n" + Lv.OpenDispenser + "wait 0.6\ncontact Sugar(Clone) Teleport/Input\nshow Sugar(Clone)\nshow Teleport/Output");
        Assert.Contains("Sugar(Clone) tag Untagged at (6.0, 1.0, 0.0)", teleport);
        Assert.Equal("\"Exit\"", Lv.Value(teleport, "state"));
        string fan = host.Run("load Lv7\nwait 2\n" + Lv.OpenDispenser + "wait 0.6\ncontact Sugar(Clone) Fan/force stay\ncontact Sugar(Clone) Fan/force stay\nshow Sugar(Clone)");
        // Two stay contacts with the fan's force area push the food to x -2 and remove its
        // vertical speed; -0.0 is how negative zero prints.
        Assert.Equal("(-2.0, -0.0)", Lv.Value(fan, "velocity"));
        string pit = host.Run("load Lv9\nwait 2\n" + Lv.OpenDispenser + "wait 0.6\ncontact Sugar(Clone) BottomPit\nshow Sugar(Clone)");
        // The bottom pit sends the food back to y 21, with x anywhere in -0.9 to 0.9 as the
        // pattern allows.
        Assert.Matches(@"Sugar\(Clone\) tag Untagged at \(-?0\.\d, 21\.0, 0\.0\)", pit);
        // Tilt/Right is shown twice, once while tilted and once after the tilt is cleared. Active
        // matches the first print and the inactive text matches the second.
        string tilt = host.Run("load Lv14\nwait 1\ntilt 0.7 0\nshow Tilt/Right\nshow Tilt/Right/Arrow2\ntilt 0 0\nshow Tilt/Right");
        Assert.True(Lv.Active(tilt, "Tilt/Right"));
        Assert.Contains("Tilt/Right (inactive)", tilt);
        Assert.DoesNotContain("Exception", host.Log);
    }

    [Fact]
    public void Level4MovesTheDispenserUpOnTheTallScreen()
    {
        // This host is built with a 1080 by 2340 screen and a smaller save of its own. The next
        // line compares it with a default host.
        HostRun tall = new HostRun(1080, 2340, "NewPlayer=i:1", "Petrol=i:8", "levelsUnlocked=i:5", "dog_00=i:1", "dogFood_00=i:1");
        // On the tall screen, level 4 puts the dispenser at y 18 instead of 15.
        Assert.Contains("Dispenser tag Untagged at (0.0, 18.0, 0.0)", tall.Play(4, "show Dispenser"));
        Assert.Contains("Dispenser tag Untagged at (0.0, 15.0, 0.0)", Lv.Host().Play(4, "show Dispenser"));
    }
}

public class LevelCompleteTests
{
    /// <summary>
    /// The helper draws a short line, opens the dispenser, and then makes a food touch the dog once
    /// every half second, once per requested food.
    /// </summary>
    static string FeedTheDog(int foods)
    {
        string s = "mouse down 200 800\nmouse drag 300 800\nmouse drag 500 800\nmouse up 500 800\n" + Lv.OpenDispenser + "wait 0.6\n";
        for (int i = 0; i < foods; i++) s += "contact Sugar(Clone) Pets/Dog\nwait 0.5\n";
        return s;
    }

    [Fact]
    public void Level1PlayedToItsWinThenContinueLoadsLevel2ForOnePetrol()
    {
        HostRun host = Lv.Host("levelsUnlocked=i:1", "PayRate=i:5");
        // Ten foods meet the dog's need of 10 and win level 1. RunRate then plays out the cash
        // count before the prefs are printed.
        string won = host.Play(1, FeedTheDog(10) + "wait 1\nsend WinPanel RunRate\nwait 2\nscreen\nprefs");
        Assert.Contains("Analytics: Level 1 Complete {Stars=3", won);
        Assert.Equal("3", Lv.Value(won, "level1"));
        Assert.Equal("2", Lv.Value(won, "levelsUnlocked"));
        int pay = Lv.Int(won, "PayRate");
        // All three stars are new, so three times PayRate is paid. For example, a PayRate of 5
        // gives 15 cash and the text "$15".
        Assert.Equal(3 * pay, Lv.Int(won, "Cash"));
        Assert.Contains("WinPanel/Level_Clear/TotalCash: $" + 3 * pay, won);
        string next = host.Run("send WinPanel Continue\nwait 1\nprefs");
        Assert.Contains("Analytics: Level Started {Level=2}", next);
        // Continue starts level 2 and takes one petrol, so 8 becomes 7.
        Assert.Equal("7", Lv.Value(next, "Petrol"));
        Assert.DoesNotContain("Exception", host.Log);
    }

    [Theory]
    [InlineData("Cheat_1Star", 1)]
    [InlineData("Cheat_2Star", 2)]
    [InlineData("Cheat_3Star", 3)]
    public void StarsComeFromTheTanksLeft(string cheat, int stars)
    {
        // The star objects are numbered from 0, so two stars must light Star1.
        string output = Lv.Host().Play(30, "send WinPanel " + cheat + "\nsend WinPanel RunRate\nwait 2\nprefs\nshow WinPanel/Level_Clear/Star" + (stars - 1));
        Assert.Equal(stars.ToString(), Lv.Value(output, "level30"));
        Assert.True(Lv.Active(output, "WinPanel/Level_Clear/Star" + (stars - 1)));
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(2, 1)]
    [InlineData(3, 0)]
    public void CashOnlyForNewStars(int oldRecord, int paidStars)
    {
        // Cash starts at 100, and level 30 already holds a record of oldRecord stars before a
        // three-star win.
        string output = Lv.Host("Cash=i:100", "level30=i:" + oldRecord).Play(30, "send WinPanel Cheat_3Star\nsend WinPanel RunRate\nwait 2\nprefs\nscreen");
        // Only stars above the old record are paid. For example, a record of 2 with PayRate 5 adds
        // 5 and gives 105.
        Assert.Equal(100 + paidStars * Lv.Int(output, "PayRate"), Lv.Int(output, "Cash"));
        // Each star already on record shows one "Paid Before" text. A record of 0 shows none and a
        // record of 3 shows three.
        Assert.Equal(3 - paidStars == 0 ? 0 : 3 - paidStars, Regex.Matches(output, "CashText: Paid Before").Count);
    }

    [Theory]
    [InlineData("badge_Triple=i:0", "Triple", "badge_Triple", 4)]
    [InlineData("badge_Triple=i:3", "Pets", "badge_pets", 3)]
    [InlineData("badge_Triple=i:3,badge_pets=i:3", "Advice", "badge_advice", 3)]
    public void OneBadgeByPriorityWithItsCooldown(string seed, string badge, string key, int cooldownAfter)
    {
        // The seed can carry several comma-separated save lines. Review and bonus start at 3 in
        // every row, and the rows show the order Triple, then Pets, then Advice.
        string output = Lv.Host((seed + ",badge_review=i:3,badge_bonus=i:3").Split(',')).Play(31, "send WinPanel Cheat_3Star\nsend WinPanel RunRate\nwait 2\nprefs\nshow WinPanel/Level_Clear/Badges/" + badge);
        Assert.True(Lv.Active(output, "WinPanel/Level_Clear/Badges/" + badge));
        // Exactly one badge object is active on the win panel.
        Assert.Single(Regex.Matches(output, @"^WinPanel/Level_Clear/Badges/\w+ tag", RegexOptions.Multiline));
        // The shown badge's key is set to its cooldown: 4 for Triple, 3 for the others.
        Assert.Equal(cooldownAfter, Lv.Int(output, key));
        // The review badge, not shown in any row, counts down from 3 to 2 on each win.
        Assert.Equal(2, Lv.Int(output, "badge_review"));
    }

    [Fact]
    public void ThePetsBadgeOpensTheShopOnItsOwnPick()
    {
        // A free bird is spent on the first map: a bird at $20 is picked on level 19 but not affordable; then birds cost 500 and the dog at 250 gets the badge.
        HostRun host = new HostRun("NewPlayer=i:1", "Petrol=i:8", "MaxPetrol=i:8", "levelsUnlocked=i:20", "Cash=i:0", "Admin=i:1", "level19=i:3", "FreeDog=i:2", "FreeBird=i:1",
            "dog_00=i:1", "dog_01=i:1", "dog_02=i:1", "bird_00=i:1", "bird_01=i:1", "bird_02=i:1", "dogFood_00=i:1", "birdFood_00=i:1", "badge_Triple=i:3", "badge_upgrade=i:9");
        // The first win is on level 19 with no cash, and the Pets badge must stay hidden there.
        string first = host.Play(19, "send WinPanel Cheat_3Star\nsend WinPanel RunRate\nwait 2\nshow WinPanel/Level_Clear/Badges/Pets");
        Assert.False(Lv.Active(first, "WinPanel/Level_Clear/Badges/Pets"));
        // HAX_Money is sent from the map before level 20 is won, and then the Pets badge must
        // show.
        string second = host.Run("load _LevelSelect\nwait 1\nsend Managers/Level HAX_Money\nload Lv20\nwait 2\nsend WinPanel Cheat_3Star\nsend WinPanel RunRate\nwait 2\nshow WinPanel/Level_Clear/Badges/Pets");
        Assert.True(Lv.Active(second, "WinPanel/Level_Clear/Badges/Pets"));
        host.Run("send WinPanel QueShop\nwait 2");
        Assert.True(Host.Game.Find("UI/ShopPanel").activeSelf);
        // The pets tab must sit at local x 0 to one decimal place, so the shop opened on that tab.
        Assert.Equal(0, Host.Game.Find("UI/ShopPanel/Pets").transform.localPosition.x, 1);
    }

    [Fact]
    public void TheTooltipsBadgeGivesATipAtTheTopCompanyLevel()
    {
        // Each screen draws the tip's branch at random; twelve screens reach the upgrade branch.
        HostRun host = Lv.Host("shopLevel=i:12");
        for (int i = 0; i < 12; i++)
        {
            // The save is edited directly before every screen, with every other badge on cooldown
            // and the tooltip badge ready, so each win shows the tooltip badge.
            foreach (string key in new[] { "Triple", "food", "revenue", "capital", "twoX", "pets", "advice", "bonus", "review" }) UnityEngine.PlayerPrefs.SetInt("badge_" + key, 3);
            UnityEngine.PlayerPrefs.SetInt("badge_toolTip", 0);
            // The first pass plays level 31. Later passes replay the same level and win it again.
            string output = i == 0 ? host.Play(31, "send WinPanel Cheat_3Star\nsend WinPanel RunRate\nwait 3\nscreen") : host.Run("send WinPanel Replay\nwait 2\nsend WinPanel Cheat_3Star\nsend WinPanel RunRate\nwait 3\nscreen");
            Assert.Contains("Badges/Tooltips/Text: ", output);
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Fact]
    public void BackToTheMapOnceFourLevelsAreOpen()
    {
        HostRun host = Lv.Host("levelsUnlocked=i:9");
        // On level 9, a win followed by QueBusiness must go back to the map rather than start
        // level 10.
        string output = host.Play(9, "send WinPanel Cheat_3Star\nsend WinPanel RunRate\nwait 2\nsend WinPanel QueBusiness\nwait 1\nprefs\nshow Dispenser");
        Assert.DoesNotContain("{Level=10}", output);
        // Going back to the map costs no petrol, so it stays at 8.
        Assert.Equal("8", Lv.Value(output, "Petrol"));
        Assert.Contains("no object Dispenser", output);
    }
}

public class LevelBonusTests
{
    [Fact]
    public void HalfCashThroughTheAdOncePerScreenThenTips()
    {
        HostRun host = Lv.Host("levelsUnlocked=i:20");
        string won = host.Play(20, "send WinPanel Cheat_3Star\nsend WinPanel RunRate\nwait 2\nprefs");
        // final is the three-star payout, for example 15 with PayRate 5.
        int cash = Lv.Int(won, "Cash"), final = 3 * Lv.Int(won, "PayRate");
        // The half-cash ad is followed by the double and Bonus50 offers on the same screen. The
        // cash check shows that only the half was paid.
        string half = host.Run("send WinPanel WatchAdForHalf\nwait 2\nsend WinPanel WatchAdForDouble\nwait 2\nsend WinPanel Bonus50\nwait 3\nprefs\nscreen");
        Assert.Contains("Ads: video interstitial", half);
        // The half uses integer division. With a final of 15, it adds 7, and the total text reads
        // $22.
        Assert.Equal(cash + final / 2, Lv.Int(half, "Cash"));
        Assert.Contains("WinPanel/Level_Clear/TotalCash: $" + (final + final / 2), half);
        string tips = host.Run("send WinPanel TipsEffect\nwait 2\nprefs");
        // The tip is whatever the cash rose after TipsEffect, which must be between 10 and 14.
        int tip = Lv.Int(tips, "Cash") - (cash + final / 2);
        Assert.InRange(tip, 10, 14);
    }

    [Fact]
    public void TheOfferLabelsFollowTheTotalThroughThe2xBoostAndTheTipsOnALowPay()
    {
        // A 2x boost is active, with its stamp ten minutes in the past stored as a binary DateTime
        // string. There is no PayRate line in this save.
        HostRun host = new HostRun("NewPlayer=i:1", "Petrol=i:8", "MaxPetrol=i:8", "levelsUnlocked=i:10", "Cash=i:0", "dog_00=i:1", "dogFood_00=i:1", "FreeDog=i:2",
            "TwoXActive=i:1", "TwoXStamp=s:" + System.DateTime.Now.AddMinutes(-10).ToBinary());
        string won = host.Play(10, "send WinPanel Cheat_3Star\nsend WinPanel RunRate\nwait 3\nscreen");
        // The boosted three-star total is $30, and the Bonus50 offer shows half of it, $15.
        Assert.Contains("TotalCash: $30", won);
        Assert.Contains("Bonus50/AllText/Amount: +$15", won);
        int total = 0;
        for (int i = 0; i < 3; i++)
        {
            // The first pass tips the first win. Later passes replay and win again first; those
            // wins add no cash because the record already holds three stars.
            string tipped = host.Run((i == 0 ? "" : "send WinPanel Replay\nwait 2\nsend WinPanel Cheat_3Star\nsend WinPanel RunRate\nwait 3\n") + "send WinPanel TipsEffect\nwait 2\nscreen\nprefs");
            // Only the first win's 30 is subtracted, so what is left is the tip from this pass.
            int tip = Lv.Int(tipped, "Cash") - 30 - total;
            Assert.InRange(tip, 6, 10);
            // After the first tip, the Bonus50 label follows the new total. For example, a tip of
            // 8 gives half of 38, which is +$19.
            if (i == 0) Assert.Contains("Bonus50/AllText/Amount: +$" + (30 + tip) / 2, tipped);
            total += tip;
        }
        // The three tips together stay under the level's 30.
        Assert.True(total < 30);
    }

    [Theory]
    [InlineData("WatchAdForDouble", "ready", 2)]
    [InlineData("WatchAdForDouble", "skip", 1)]
    [InlineData("WatchAdForTriple", "ready", 3)]
    [InlineData("WatchAdForTriple", "skip", 1)]
    public void DoubleAndTripleCashNeedTheVideoWatched(string ad, string answer, int times)
    {
        HostRun host = Lv.Host("levelsUnlocked=i:20");
        string won = host.Play(20, "send WinPanel Cheat_3Star\nsend WinPanel RunRate\nwait 2\nprefs");
        int cash = Lv.Int(won, "Cash"), final = 3 * Lv.Int(won, "PayRate");
        // "ads ready" or "ads skip" sets how the next video ends before the offer is pressed.
        string output = host.Run("ads " + answer + "\nsend WinPanel " + ad + "\nwait 3\nprefs");
        // A watched double adds one more final and a watched triple adds two more. A skipped video
        // adds nothing; for example, a watched triple at PayRate 5 adds 30.
        Assert.Equal(cash + (times - 1) * final, Lv.Int(output, "Cash"));
        // The triple's blocker stays over a used bonus and goes when the video was not watched.
        Assert.Equal(times == 3, Host.Game.Find("WinPanel/Level_Clear/Blocker").activeSelf);
    }
}

public class LevelPauseMenuTests
{
    [Fact]
    public void PauseTurboTogglesAndMenu()
    {
        // Admin=i:1 is what makes the StarHax entry appear in the left menu.
        HostRun host = Lv.Host("Admin=i:1");
        string output = host.Play(5, "send WinPanel Pause\nshow UI/PauseButton/Highlight\nshow UI/LeftMenu/StarHax\nshow UI/LeftMenu\nsend WinPanel TurboSpeed\nshow UI/Turbo/Highlight\nsend WinPanel ToggleSFX\nsend WinPanel ToggleBGM\nprefs");
        // Only the 60 characters after the highlight's own line are checked, so a disabled image
        // on another printed object doesn't count.
        Assert.DoesNotContain("Image (disabled)", output.Substring(output.IndexOf("UI/PauseButton/Highlight tag"), 60));
        Assert.True(Lv.Active(output, "UI/LeftMenu/StarHax"));
        Assert.True(Lv.Active(output, "UI/Turbo/Highlight"));
        Assert.Equal("0", Lv.Value(output, "sfxOn"));
        Assert.Equal("0", Lv.Value(output, "bgmOn"));
        // Menu leaves the level, so the dispenser no longer exists.
        Assert.Contains("no object Dispenser", host.Run("send WinPanel Menu\nwait 1\nshow Dispenser"));
        // The phrase "couldn't be loaded" in the log would mean a scene load failed.
        Assert.DoesNotContain("couldn't be loaded", host.Log);
    }

    [Theory]
    [InlineData("", 8)]
    [InlineData("send WinPanel Cheat_1Star\n", 7)]
    public void ReplayCostsOnePetrolOnlyAfterTheLevelEnded(string before, int petrol)
    {
        HostRun host = Lv.Host();
        // Replay is pressed either mid-level or after a one-star win. Petrol is only spent in the
        // second case.
        string output = host.Play(5, before + "send WinPanel Replay\nwait 1\nprefs");
        Assert.Equal(petrol.ToString(), Lv.Value(output, "Petrol"));
        Assert.Equal("1", Lv.Value(output, "PlayerReplayed"));
        // Both the first start and the replay log a level-5 start.
        Assert.Equal(2, Regex.Matches(host.Log, @"Level Started \{Level=5\}").Count);
    }

    [Fact]
    public void Level3ArrowStarCheatsAndTheOlderButtons()
    {
        HostRun host = Lv.Host("Admin=i:1", "levelsUnlocked=i:3");
        // On level 3, the special arrow must be gone after TurboSpeed, with the tick shown
        // instead.
        string arrow = host.Play(3, Lv.OpenDispenser + "wait 1\nshow UI/Specials/Arrow\nsend WinPanel TurboSpeed\nwait 1\nshow UI/Specials/Arrow\nshow UI/Specials/Tick");
        Assert.True(Lv.Active(arrow, "UI/Specials/Tick"));
        Assert.Contains("UI/Specials/Arrow (inactive)", arrow);
        // Star2 is the third star button. After the prefs are saved, level 3 holds 3 stars.
        string cheat = host.Run("send WinPanel Pause\nclick UI/LeftMenu/StarHax/Star2\nwait 1\nsend StarReq SavingPlayerPrefs\nprefs\nshow Dispenser");
        Assert.Equal("80", Lv.Value(cheat, "publicDispense"));
        Assert.Equal("3", Lv.Value(cheat, "level3"));
        // The older on-screen Pause button shows its Play button, and its Menu button leaves the
        // level.
        string old = host.Run("load Lv5\nwait 2\nclick OldMenu/Pause\nshow OldMenu/Play\nclick OldMenu/Menu\nwait 1\nshow Dispenser");
        Assert.True(Lv.Active(old, "OldMenu/Play"));
        Assert.Contains("no object Dispenser", old);
        string main = host.Run("load Lv5\nwait 2\nclick OldMenu/MainMenu\nwait 1\nshow PlayButton");
        Assert.True(Lv.Active(main, "PlayButton"));
        // Reset returns to the title screen with levelsUnlocked back at 1.
        string reset = host.Run("load Lv5\nwait 2\nclick OldMenu/Reset\nwait 2\nprefs\nshow PlayButton");
        Assert.True(Lv.Active(reset, "PlayButton"));
        Assert.Equal("1", Lv.Value(reset, "levelsUnlocked"));
        Assert.DoesNotContain("Exception", reset);
        Assert.DoesNotContain("couldn't be loaded", host.Log);
    }
}

public class LevelTutorialTests
{
    [Fact]
    public void Level1DragThenTapThenFeedWithTicksAndTheTryAgainHint()
    {
        HostRun host = Lv.Host("levelsUnlocked=i:1");
        // The finger shows first. The drag ticks step 2 and shows the tap prompt, and the tap
        // ticks step 1. After eight idle seconds the try-again hint appears.
        string output = host.Play(1, "show Tutorials/TutLine/Finger\nmouse down 200 800\nmouse drag 300 800\nmouse drag 500 800\nmouse up 500 800\nshow Tutorials/Tick2\nscreen\n" +
            Lv.OpenDispenser + "wait 1\nshow Tutorials/Tick1\nscreen\nwait 8\nshow TryAgainListener/TryAgain");
        Assert.True(Lv.Active(output, "Tutorials/TutLine/Finger"));
        Assert.True(Lv.Active(output, "Tutorials/Tick2"));
        Assert.Contains("Tutorials/Step1: Tap the dispenser!", output);
        Assert.True(Lv.Active(output, "Tutorials/Tick1"));
        Assert.Contains("Tutorials/Step3: Feed the dog!", output);
        Assert.True(Lv.Active(output, "TryAgainListener/TryAgain"));
    }

    [Fact]
    public void Level2ArrowAndTickLevel6LineTutorialAndTilt()
    {
        HostRun host = Lv.Host();
        // On level 2, the arrow shows one second after opening, and the next tap shows the tick.
        string lv2 = host.Play(2, Lv.OpenDispenser + "wait 1\nshow Tutorial_lv2/ArrowTut\n" + Lv.OpenDispenser + "show Tutorial_lv2/Tick");
        Assert.True(Lv.Active(lv2, "Tutorial_lv2/ArrowTut") && Lv.Active(lv2, "Tutorial_lv2/Tick"));
        // On level 6, the double tap at (540, 902) is on the tutorial line. It must tick the step
        // and hide the arrow.
        string lv6 = host.Run("load Lv6\nwait 3\nshow Tutorial/Arrow\nmouse down 540 902\nmouse up 540 902\nmouse down 540 902\nmouse up 540 902\nwait 1\nshow Tutorial/Tick\nshow Tutorial/Arrow");
        Assert.True(Lv.Active(lv6, "Tutorial/Tick"));
        Assert.Contains("Tutorial/Arrow (inactive)", lv6);
        // On level 7, the phone picture, the tick after a sideways tilt and the tester display are
        // each checked after the tilt steps.
        string lv7 = host.Run("load Lv7\nwait 1.5\nshow Tilt/Phone\ntilt 0.7 0\nshow Tilt/Tick\ntilt 0 0.5\nwait 0.5\nshow Tilt/Tester/Display");
        Assert.True(Lv.Active(lv7, "Tilt/Phone") && Lv.Active(lv7, "Tilt/Tick") && Lv.Active(lv7, "Tilt/Tester/Display"));
        Assert.DoesNotContain("Exception", host.Log);
    }

    [Fact]
    public void FinishedTutorialsStayHidden()
    {
        // With TutorialFinished set, the level 6 tutorial root is inactive from the start.
        string output = Lv.Host("TutorialFinished=i:1").Play(6, "show Tutorial\nwait 2\nshow Tutorial/Arrow");
        Assert.Contains("Tutorial (inactive)", output);
    }
}

public class LevelSceneTests
{
    [Fact]
    public void EveryLevelLoadsAndRunsWithoutException()
    {
        HostRun host = Lv.Host();
        host.Run("wait 1\nload _LevelSelect\nwait 1");
        // Each of the 72 levels gets ten seconds to run.
        for (int level = 1; level <= 72; level++) host.Run("load Lv" + level + "\nwait 10");
        // The log check starts at the first "> load Lv1" entry, so the earlier map load is left
        // out. Later "Lv10" and above loads come after that point.
        Assert.DoesNotContain("Exception", host.Log.Substring(host.Log.IndexOf("> load Lv1")));
        // Seeing the level-72 start shows the loop reached the last level.
        Assert.Contains("Level Started {Level=72}", host.Log);
    }
}
