/*
 * Tests shuttles and removable objects in the garden against the base world's server. A parked
 * shuttle is boarded by clicking its cockpit. Other players' shuttles appear on their avatars,
 * hide the parked one for a while, and go when removed. Keypad keys let an admin account toggle
 * removable objects for everyone, while other accounts change nothing. Remotes mostly act before
 * the local login, so their state is already on the server when the client arrives.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShuttleRemovablesTests : InWorld
{
    /// <summary>
    /// Static switch set in each test's constructor, so the spell items are active for every test
    /// in this class.
    /// </summary>
    public ShuttleRemovablesTests() { DB_MA_FugaceItems_02.spells__actifs = true; }

    /// <summary>
    /// Exception lines from the log, passed as assertion messages so a failing check shows what was
    /// thrown.
    /// </summary>
    static string Errors() => string.Join("\n", Host.Log.Where(l => l.StartsWith("Exception")));

    // A key pressed, and the frame that shows the server's answer.
    static void Press(string key) { Host.Key(key); Host.Frame(); }

    static GameObject[] Removables() => Object.FindObjectOfType<DB_Removables>().removables;

    // The shuttle shown on another player's avatar, if any.
    static MA_ShuttleOwner ShuttleOn(int id) => GameObject.Find("remote_" + id)?.GetComponentInChildren<MA_ShuttleOwner>();

    [Fact]
    public void ClickingParkedShuttleBoardsIt()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        var shuttle = GameObject.Find("Shuttle_01");
        Assert.True(Near(ShuttlesParkingPositions.vehicle_01_Pos, shuttle.transform.position));
        Host.Click(GameObject.Find("Cockpit"));
        var move = player.GetComponent<MAv_UniversalMove_01>();
        Assert.Same(player.transform, shuttle.transform.parent);
        Assert.True(move.drivingVehicle, Errors());
        // Boarding moves the character controller's centre and widens the camera's maximum
        // distance.
        Assert.Equal(new Vector3(0f, -5f, -24f), player.GetComponent<CharacterController>().center);
        Assert.Equal(10000f, GameObject.Find("Main Camera").GetComponent<WowCamera_003>().maxDistance);
        // The remote must see the Sh message naming shuttle 01 and the local player's server id.
        Assert.Contains(bob.Received("Sh"), m => m.GetUtfString("shuttle") == "01" && m.GetInt("sid") == StaticSwitches.sfs_id);
    }

    [Fact]
    public void OtherPlayersShuttlesAreShownHiddenAndRemoved()
    {
        var bob = new Remote(server, "Bob", "garden");
        var carl = new Remote(server, "Carl", "garden");
        // Sent before login, so this remote's shuttle must already be on its avatar when the local
        // player arrives.
        carl.Send("AdSh", "shuttle", "02");
        LogInToGarden();
        Assert.Equal(carl.Id, ShuttleOn(carl.Id).ownerCode);
        var parked = GameObject.Find("Shuttle_01");
        bob.Send("AdSh", "shuttle", "01");
        Until(() => ShuttleOn(bob.Id));
        Assert.Equal("Bob", ShuttleOn(bob.Id).ownerName);
        Assert.Equal("RemoteShuttle", ShuttleOn(bob.Id).tag);
        // A remote taking shuttle 01 hides the parked one; after 5 s it shows again while that
        // remote still has its shuttle.
        Assert.False(parked.activeSelf);
        Host.Run(5f);
        Assert.True(parked.activeSelf);
        bob.Send("DlSh", "shuttle", "01");
        Until(() => !ShuttleOn(bob.Id));
        Assert.True(ShuttleOn(carl.Id));
        // A remote leaving for another scene must remove its objects without exceptions.
        carl.Join("temple");
        Host.Run(0.2f);
        Assert.Equal("", Errors());
    }

    [Fact]
    public void AdminKeypadRemovesAndRestoresObjectsForEveryone()
    {
        var bob = new Remote(server, "Bob", "garden");
        // Sent before the admin logs in: code 02 with presence 0 must already be hidden on
        // arrival, at index 1.
        bob.Send("SupR", "cmd", "Sup", "remov", "02", "presence", 0);
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var objects = Removables();
        Assert.False(objects[1].activeSelf);
        // Keypad key n toggles removables[n - 1] under code 0n. [1] hides index 0 and sends Supp
        // 01, a second [1] restores it with ReIn, and [0] restores all with a single All1.
        Press("[1]");
        Assert.False(objects[0].activeSelf, Errors());
        Assert.Contains(bob.Received("Supp"), m => m.GetUtfString("remov") == "01");
        Press("[1]");
        Assert.True(objects[0].activeSelf);
        Assert.Contains(bob.Received("ReIn"), m => m.GetUtfString("remov") == "01");
        Press("[9]");
        Assert.False(objects[8].activeSelf);
        Press("[0]");
        Assert.All(objects, o => Assert.True(o.activeSelf));
        Assert.Single(bob.Received("All1"));
    }

    [Fact]
    public void PlayerWithoutTheRightChangesNothing()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        Press("[1]");
        Press("[0]");
        Assert.All(Removables(), o => Assert.True(o.activeSelf));
        Assert.Empty(bob.Received("Supp"));
        Assert.Empty(bob.Received("All1"));
    }
}
