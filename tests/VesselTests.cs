/*
 * Exercises the game's vessel features against a test server: vessels recorded by other players,
 * vessels that appear in the scene, seat clicks by admin and public players, remote players
 * sitting and leaving, the admin vessel list, and flights to other scenes. Each test logs in,
 * makes vessels with Appear or finds ones the server already recorded, then drives clicks, frames
 * and Remote messages. It checks parent transforms, tags, movement flags and the messages other
 * players receive. Remote players are created before the log-in where a test needs their records,
 * seats or avatars present on arrival.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VesselTests : InWorld
{
    // The vessel `id` recorded on the server by another player in `room`, at (x, y, z).
    static Remote Recorded(GameServer.Server server, string who, string room, string id, float x, float y, float z)
    {
        // The Remote is returned so the test can go on sending as that player.
        var r = new Remote(server, who, room);
        // The LaPo message carries the id, a seat count of 4 and the pose fields; later checks
        // read only x, y and z back.
        r.Send("LaPo", "shipID", id, "nb_seats", 4, "x", x, "y", y, "z", z, "t", 0f, "u", 0f, "v", 0f, "w", 1f);
        return r;
    }

    static VesselController Vessels() => GameObject.Find("NetworkController").GetComponent<VesselController>();

    /// <summary>
    /// Joins every logged line starting with "Exception" so a failed assert shows them as its
    /// message; this is empty when nothing was thrown.
    /// </summary>
    static string Errors() => string.Join("\n", Host.Log.Where(l => l.StartsWith("Exception")));

    // A vessel appearing in the scene at `at`, made as the summon and the vessel list make it.
    static GameObject Appear(string id, Vector3 at)
    {
        // Built from the same prefab the VesselController holds, at the caller's position.
        var ship = Object.Instantiate(Vessels().FlyShipPrefab, at, Quaternion.identity);
        // The id is given before any frame runs; the first test shows that whether the vessel
        // stays, moves or goes depends on this id.
        ship.name = id;
        // Two frames give the new vessel time to settle, so the caller sees its final pose, or
        // that it is gone.
        Host.Frame();
        Host.Frame();
        return ship;
    }

    /// <summary>
    /// n is one digit, so Seat(ship, 2) finds "chair02", the same code that AdSt messages send as
    /// choosenSeat.
    /// </summary>
    static GameObject Seat(GameObject ship, int n) => ship.transform.Find("chair0" + n).gameObject;

    [Fact]
    public void AppearingVesselRegistersItsPose()
    {
        // Carl's record is for the temple room, so it must not count while the player is in the
        // garden.
        Recorded(server, "Carl", "temple", "Vessel_7", 1f, 1f, 1f);
        var bob = Recorded(server, "Bob", "garden", "Vessel_9", 5f, 2f, 8f);
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        // Vessel_9 is recorded in garden at (5, 2, 8), so the copy made at (30, 0, 0) ends up at
        // the recorded pose.
        var known = Appear("Vessel_9", new Vector3(30f, 0f, 0f));
        Assert.True(Near(known.transform.position, new Vector3(5f, 2f, 8f)), Errors());
        var elsewhere = Appear("Vessel_7", new Vector3(30f, 0f, 0f));
        // Vessel_7 is recorded only for another room, so its copy is destroyed; Unity's bool
        // conversion of a destroyed object is false.
        Assert.False(elsewhere);
        // Vessel_3 has no record, so it stays where it appeared and its pose reaches the server,
        // where Bob reads x = -4 back.
        Appear("Vessel_3", new Vector3(-4f, 3f, 2f));
        bob.Send("GtVsslSc");
        Until(() => bob.Received("VsslSc").Any(v => v.GetUtfString("vesselId") == "Vessel_3" && v.GetFloat("x") == -4f));
        Host.Click(Seat(known, 0));
        // A second Vessel_9 appearing while the first is in use is removed, and the first one
        // stays.
        var copy = Appear("Vessel_9", Vector3.zero);
        Assert.False(copy);
        Assert.True(known);
    }

    [Fact]
    public void AdminClickingPilotSeatGetsFlightControls()
    {
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var ship = Appear("Vessel_1", new Vector3(5f, 0f, 5f));
        // Clicking chair00 as an admin makes the ship a child of the player and switches the move
        // script to driving with zero gravity.
        Host.Click(Seat(ship, 0));
        var move = player.GetComponent<MAv_UniversalMove_01>();
        Assert.Same(player.transform, ship.transform.parent);
        Assert.True(move.drivingShuttle, Errors());
        Assert.Equal(0f, move.gravity);
        Assert.Equal("VesselInTranslation", ship.tag);
        Assert.True(StaticSwitches.LinkedToVessel);
        Assert.Contains(Object.FindObjectsOfType<Button>(), b => b.GetComponentInChildren<Text>()?.text == "Seat Off");
    }

    [Fact]
    public void PublicPlayerRidesAsPassengerButCannotPilot()
    {
        // No arguments: a public player, unlike the CYNOREL log-ins of the admin tests.
        LogInToGarden();
        var ship = Appear("Vessel_1", new Vector3(5f, 0f, 5f));
        // The pilot seat does nothing for this player: the ship keeps no parent and its tag stays
        // "Vessel".
        Host.Click(Seat(ship, 0));
        Assert.Null(ship.transform.parent);
        Assert.False(player.GetComponent<MAv_UniversalMove_01>().drivingShuttle);
        Assert.Equal("Vessel", ship.tag);
        // A passenger seat instead makes the player a child of chair02, tags them "passenger",
        // turns their move script off and still sets the ship in translation.
        Host.Click(Seat(ship, 2));
        Assert.Same(Seat(ship, 2).transform, player.transform.parent);
        Assert.Equal("passenger", player.tag);
        Assert.False(player.GetComponent<MAv_UniversalMove_01>().enabled);
        Assert.Equal("VesselInTranslation", ship.tag);
    }

    [Fact]
    public void GuidedTourSeatFadesCameraThenSeats()
    {
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var ship = Appear("Vessel_1", new Vector3(5f, 0f, 5f));
        // The automatic seat request starts the camera fade on the next frame but seats the player
        // only once about a second has passed.
        ship.GetComponent<DB_FlyShipCentralCommand>().demander_attribution_siege_auto();
        Host.Frame();
        Assert.True(GameObject.Find("Main Camera").GetComponent<Animation>().IsPlaying("CameraFade"), Errors());
        Assert.Null(ship.transform.parent);
        Host.Run(1.1f);
        Assert.Same(player.transform, ship.transform.parent);
    }

    [Fact]
    public void OthersAreSeenSittingAndPiloting()
    {
        // Bob records the vessel and takes the pilot seat, and Carl takes chair02, all before
        // Alice arrives, so she must rebuild both from the server's state.
        var bob = Recorded(server, "Bob", "garden", "Vessel_9", 5f, 2f, 8f);
        bob.Send("AdSt", "choosenSeat", "00", "shipID", "Vessel_9");
        new Remote(server, "Carl", "garden").Send("AdSt", "choosenSeat", "02", "shipID", "Vessel_9");
        LogInToGarden();
        var ship = GameObject.Find("Vessel_9");
        Until(() => ship.transform.parent != null);
        Assert.Equal("remote_" + bob.Id, ship.transform.parent.name);
        Assert.Equal("VesselInTranslation", ship.tag);
        // Carl's Remote is created right after Bob's, so the test expects his id to be Bob's plus
        // one.
        Assert.Equal("chair02", GameObject.Find("remote_" + (bob.Id + 1)).transform.parent.name);
        var dave = new Remote(server, "Dave", "garden");
        // Dave's avatar is waited for before he sits, so the seat message finds it.
        Until(() => GameObject.Find("remote_" + dave.Id));
        dave.Send("AdSt", "choosenSeat", "03", "shipID", "Vessel_9");
        Until(() => GameObject.Find("remote_" + dave.Id).transform.parent == Seat(ship, 3).transform);
        // A seated remote avatar has its NetworkTransformReceiver turned off; the leaving test
        // checks it is turned on again.
        Assert.False(GameObject.Find("remote_" + dave.Id).GetComponent<NetworkTransformReceiver>().enabled);
    }

    [Fact]
    public void LeavingSeatStoresPoseAndGivesControlsBack()
    {
        // Bob is in the room before Alice so he receives the DlSt she sends on leaving the seat.
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var ship = Appear("Vessel_1", new Vector3(5f, 0f, 5f));
        var center = player.GetComponent<CharacterController>().center;
        Host.Click(Seat(ship, 0));
        Host.Click(Seat(ship, 0));
        // The ship is a child of the player, so lifting the player 10 units moves the ship too,
        // and the stored pose must follow that move rather than the spawn point.
        player.transform.position += new Vector3(0f, 10f, 0f);
        ClickLabel("Seat Off");
        // The CharacterController's center must be back to its value from before sitting.
        Assert.Equal(center, player.GetComponent<CharacterController>().center);
        var move = player.GetComponent<MAv_UniversalMove_01>();
        Assert.Null(ship.transform.parent);
        Assert.False(move.drivingShuttle);
        Assert.Equal(15f, move.gravity);
        Assert.False(StaticSwitches.LinkedToVessel);
        // The DlSt names the player by sfs_id and the freed seat "00".
        Assert.Contains(bob.Received("DlSt"), d => d.GetInt("sid") == StaticSwitches.sfs_id && d.GetUtfString("seat") == "00");
        bob.Send("GtVsslSc");
        Assert.Contains(bob.Received("VsslSc"), v => Near(new Vector3(v.GetFloat("x"), v.GetFloat("y"), v.GetFloat("z")), ship.transform.position));
        // Bob sits in and then leaves chair02, checking that a remote avatar is unparented when
        // its DlSt arrives.
        bob.Send("AdSt", "choosenSeat", "02", "shipID", "Vessel_1");
        var avatar = GameObject.Find("remote_" + bob.Id);
        Until(() => avatar.transform.parent != null);
        bob.Send("DlSt", "choosenSeat", "02", "shipID", "Vessel_1");
        Until(() => avatar.transform.parent == null);
        Assert.True(avatar.GetComponent<NetworkTransformReceiver>().enabled);
    }

    [Fact]
    public void AdminListsAndResetsVessels()
    {
        // Recorded before the log-in so Vessel_9 is already in the garden on arrival.
        Recorded(server, "Bob", "garden", "Vessel_9", 5f, 2f, 8f);
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var ship = GameObject.Find("Vessel_9");
        Assert.NotNull(ship);
        Host.Click(Seat(ship, 0));
        player.transform.position += new Vector3(0f, 10f, 0f);
        // Vessel_5 is recorded after the log-in, so it first exists in the scene when its list
        // entry is clicked.
        Recorded(server, "Carl", "garden", "Vessel_5", -5f, 2f, 8f);
        // The Options panel's button is not in the scene yet (menu panels): its click's method, its labels made here.
        var menu = Object.FindObjectOfType<InterfaceMenuController>();
        foreach (var label in new[] { menu.TXT_Button_MenuOptions_profile, menu.TXT_Button_MenuOptions_List_vessels })
            if (!label.GetComponent<Text>()) label.AddComponent<Text>();
        // Fills the vessel list with one button per recorded vessel, labelled with its id.
        menu.init_vessels_position();
        Host.Frame();
        // Clicking the vessel the admin is piloting, after it was lifted, unseats the admin and
        // puts the ship back at its recorded (5, 2, 8).
        ClickLabel("Vessel_9");
        Host.Frame();
        Assert.Null(ship.transform.parent);
        Assert.False(StaticSwitches.LinkedToVessel);
        Assert.True(Near(ship.transform.position, new Vector3(5f, 2f, 8f)));
        ClickLabel("Vessel_5");
        Until(() => GameObject.Find("Vessel_5"));
        Assert.True(Near(GameObject.Find("Vessel_5").transform.position, new Vector3(-5f, 2f, 8f)));
    }

    [Fact]
    public void VesselFliesToAnotherSceneWithPilotAndPassengers()
    {
        // Bob sits as a passenger so the test can check what he is sent when the pilot changes
        // scene.
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var ship = Appear("Vessel_1", new Vector3(5f, 0f, 5f));
        Host.Click(Seat(ship, 0));
        bob.Send("AdSt", "choosenSeat", "02", "shipID", "Vessel_1");
        Until(() => GameObject.Find("remote_" + bob.Id).transform.parent != null);
        ClickLabel("Scenes");
        ClickLabel("Temple");
        Enter("temple");
        // The ship survives the scene load, stays under the player, and the player lands on the
        // temple's ArriveeVessel point.
        Assert.True(ship, Errors());
        Assert.Same(player.transform, ship.transform.parent);
        Assert.True(Near(player.transform.position, GameObject.Find("ArriveeVessel").transform.position));
        bob.Join("temple");
        bob.Send("GtVsslSc");
        Assert.Contains(bob.Received("VsslSc"), v => v.GetUtfString("vesselId") == "Vessel_1");
        // Bob must have been sent a CSc naming the temple, the message passengers follow.
        Assert.Contains(bob.Messages, m => m.GetUtfString("_cmd") == "CSc" && m.GetUtfString("_scene") == "temple");
    }

    [Fact]
    public void PassengerFollowsThePilotToItsScene()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        var ship = Appear("Vessel_1", new Vector3(5f, 0f, 5f));
        // Bob pilots, so the ship becomes a child of his avatar before Alice takes chair02.
        bob.Send("AdSt", "choosenSeat", "00", "shipID", "Vessel_1");
        var pilot = GameObject.Find("remote_" + bob.Id);
        Until(() => ship.transform.parent == pilot.transform);
        Host.Click(Seat(ship, 2));
        // Bob's CSc to the temple must carry Alice along: his avatar survives, stands at
        // ArriveeVessel, and she stays in chair02 and joins the temple room.
        bob.SendObject("_cmd", "CSc", "_room", "temple", "_scene", "temple");
        bob.Join("temple");
        Enter("temple");
        Assert.True(pilot, Errors());
        Assert.True(Near(pilot.transform.position, GameObject.Find("ArriveeVessel").transform.position));
        Assert.Same(Seat(ship, 2).transform, player.transform.parent);
        Assert.Equal("temple", RoomOf("Alice"));
    }

    [Fact]
    public void SeatOfUserWhoLeavesIsFreed()
    {
        var bob = new Remote(server, "Bob", "garden");
        var carl = new Remote(server, "Carl", "garden");
        var dave = new Remote(server, "Dave", "garden");
        LogInToGarden();
        var ship = Appear("Vessel_1", new Vector3(5f, 0f, 5f));
        bob.Send("AdSt", "choosenSeat", "02", "shipID", "Vessel_1");
        carl.Send("AdSt", "choosenSeat", "03", "shipID", "Vessel_1");
        // Dave takes the pilot seat last, so the ship's parent is his avatar.
        dave.Send("AdSt", "choosenSeat", "00", "shipID", "Vessel_1");
        var seats = new[] { 0, 2, 3 }.Select(n => Seat(ship, n).GetComponent<DB_VesselSeatsManagement_02>()).ToArray();
        Until(() => seats.All(s => s.occupiedSeat) && ship.transform.parent != null);
        // Bob and Dave drop off the server and Carl moves to another room; all three seats must be
        // freed locally within one frame.
        server.Cut("Bob");
        server.Cut("Dave");
        carl.Join("temple");
        Host.Frame();
        Assert.All(seats, s => Assert.False(s.occupiedSeat || s.paxOnSeat || s.seatBusy));
        Assert.Null(ship.transform.parent);
        carl.Send("GtSt", "shipID", "Vessel_1");
        // The server's seat list for Vessel_1 still holds Carl's "03" after his room change, while
        // the seats of the users who dropped are gone.
        Assert.Equal(new[] { "03" }, carl.Received("StLi").Select(l => l.GetUtfString("seat")));
        // Bob's freed chair02 can be taken again by the local player.
        Host.Click(Seat(ship, 2));
        Assert.Same(Seat(ship, 2).transform, player.transform.parent);
    }
}
