/*
 * Runs the _Lab scene's sample pieces through the host with keys, mouse strokes and clicks. They
 * cover the rewarded video's outcomes, the asset bundle's load, play and unload, lines drawn as
 * physics colliders, the line test with its tutorial lines and its cap on kept strokes, and the
 * inventory examples that equip, swap and attach items. Each test starts its own HostRun, so none
 * shares a save with another.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class LabTests
{
    [Fact]
    public void AdsManLogsHowTheRewardedVideoEnded()
    {
        HostRun host = new HostRun();
        // Space asks for a video four times: first with the default ad outcome, then switched to
        // skip, fail and notready between presses.
        string log = host.Run("load _Lab\nwait 0.2\nkey Space\nads skip\nkey Space\nads fail\nkey Space\nads notready\nkey Space");
        Assert.Contains("The ad was successfully shown.", log);
        Assert.Contains("The ad was skipped before reaching the end.", log);
        Assert.Contains("Error: The ad failed to be shown.", log);
        // Split gives one more piece than there are matches, hence the minus one; four presses
        // must log only three attempts.
        Assert.Equal(3, log.Split("TRYING ADS!").Length - 1);
    }

    [Fact]
    public void BundleMasterLoadsPlaysEachClipOnceAndUnloads()
    {
        HostRun host = new HostRun();
        // Key A loads the bundle, and 0.1 s passes before its contents are read.
        host.Run("load _Lab\nwait 0.2\nkey A\nwait 0.1");
        BundleMaster bundle = Game.Find("BundleMaster").GetComponent<BundleMaster>();
        Assert.Equal(new[] { "vo_00", "vo_01" }, bundle.vo.Select(c => c.name));
        Assert.Equal("00", bundle.GetComponent<Renderer>().material.mainTexture.name);
        AudioSource source = bundle.GetComponent<AudioSource>();
        host.Run("key S");
        Assert.Equal("vo_00", source.lastOneShot.name);
        // Two more presses: the second clip plays, then no clip is left, so the last one-shot
        // stays vo_01.
        host.Run("key S\nkey S");
        Assert.Equal("vo_01", source.lastOneShot.name);
        host.Run("key D");
        // Unity's null check: the unloaded asset compares equal to null.
        Assert.True(bundle.asset == null);
    }

    [Fact]
    public void ADrawnPhysicsLineGetsAColliderPerSegment()
    {
        HostRun host = new HostRun();
        // Three points, from the press and two drags; the release comes at the last drag point.
        host.Run("load _Lab\nwait 0.2\nmouse down 100 300\nmouse drag 150 400\nmouse drag 250 500\nmouse up 250 500");
        GameObject line = Game.Find("PhysicsLine(Clone)");
        Assert.Equal(3, line.GetComponent<LineRenderer>().positionCount);
        // Segment colliders start at Col_1, one per pair of neighbouring points, so three points
        // give Col_1 and Col_2.
        Assert.Null(line.transform.Find("Col_0"));
        PolygonCollider2D segment = line.transform.Find("Col_2").GetComponent<PolygonCollider2D>();
        Assert.Equal("Line", segment.tag);
        // Each segment is a four-point polygon.
        Assert.Equal(4, segment.points.Length);
        Assert.Contains("(inactive)", host.Run("show PhysicsTest/Tutorial0"));

        // Each click on DrawCollider flips its arrow: shown after the first, hidden after the
        // second.
        Assert.DoesNotContain("(inactive)", host.Run("click DrawCollider\nshow DrawCollider/Arrow0"));
        Assert.Contains("(inactive)", host.Run("click DrawCollider\nshow DrawCollider/Arrow0"));
    }

    [Fact]
    public void TheLineTestDrawsItsTutorialLinesAndAPlayerLine()
    {
        HostRun host = new HostRun();
        // Three seconds let the tutorial lines all land.
        host.Run("load _Lab\nwait 3");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Line").Length);
        Assert.DoesNotContain("(inactive)", host.Run("show TutorialCanvas/Arrow"));
        host.Run("mouse down 100 1500\nmouse drag 300 1520\nmouse drag 500 1540\nmouse drag 700 1560\nmouse drag 900 1580\nmouse up 900 1580\nwait 1");
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Line").Length);
    }

    [Fact]
    public void TheLineTestKeepsAStrokeHeldWhileItsTutorialLinesLandAndStopsKeepingAtItsLastSlot()
    {
        HostRun host = new HostRun();
        // A stroke begun before the tutorial lines land is held through the 2 s wait and finished
        // afterwards; after UndoLine, three drawn lines are counted.
        host.Run("load _Lab\nwait 0.5\nmouse down 100 1500\nmouse drag 300 1500\nwait 2\nmouse drag 500 1500\nmouse drag 700 1500\nmouse up 700 1500\nsend LineTest UndoLine");
        Assert.Equal(3, Lv.DrawnLines());
        string script = "";
        // A hundred more full strokes: the count of Line objects must stop at 100 with no
        // exception logged, which is the test's last slot.
        for (int i = 0; i < 100; i++) script += "mouse down 100 1500\nmouse drag 300 1500\nmouse drag 500 1500\nmouse drag 700 1500\nmouse up 700 1500\n";
        host.Run(script);
        Assert.Equal(100, GameObject.FindGameObjectsWithTag("Line").Length);
        Assert.DoesNotContain("Exception", host.Log);
    }

    [Fact]
    public void ItemExamplesEquipSwapAndAttach()
    {
        HostRun host = new HostRun();
        string log = host.Run("load _Lab\nwait 0.2");
        // Loading logs one warning for item ID 7, which resolves to nothing; the sword is still
        // built into the right hand, and EquipItems is gone from Hero afterwards.
        Assert.Contains("Warning: Can't resolve the item ID of 7", log);
        Assert.NotNull(Game.Find("Hero/RightHand/SwordModel(Clone)"));
        Assert.Null(Game.Find("Hero").GetComponent<EquipItems>());

        host.Run("click Inventory/WeaponSlot");
        // Clicking the weapon slot lifts the sword into the static dragged item and takes its
        // model off the hand.
        Assert.Equal("Sword", UIItemSlot.draggedItem.baseItem.name);
        Assert.Null(Game.Find("Hero/RightHand/SwordModel(Clone)"));
        // Clicking the chest slot drops it there: that slot's label line in the screen dump ends
        // in Sword, and nothing is held afterwards.
        Assert.EndsWith(" Sword", host.Run("click Inventory/Chest/Slot1\nscreen").Split('\n').Single(l => l.StartsWith("Inventory/Chest/Slot1/Label: ")));
        Assert.Null(UIItemSlot.draggedItem);

        InvEquipment equipment = Game.Find("Hero").GetComponent<InvEquipment>();
        // After six random equips, at least one of weapon, shield or boots must hold an item whose
        // level lies in its base item's range.
        for (int i = 0; i < 6; i++) host.Run("click EquipRandom");
        InvGameItem item = equipment.GetItem(InvBaseItem.Slot.Weapon) ?? equipment.GetItem(InvBaseItem.Slot.Shield) ?? equipment.GetItem(InvBaseItem.Slot.Boots);
        Assert.NotNull(item);
        Assert.InRange(item.itemLevel, item.baseItem.minItemLevel, item.baseItem.maxItemLevel);
    }
}
