/*
 * Runs the logged-in program through InWorld's helpers and Host's simulated input, then checks
 * scene objects found by name: the AI zone and its question panel, the timed daily message button,
 * the tour shuttle, boarding by contact as seen by a second client, and the admin's vessel tour.
 * Time moves only when Host.Frame or Host.Run is called, so every duration here is in simulated
 * seconds. Until fails a test whose condition never comes true. Static values such as
 * SFS2X_Connection.Connection outlive a test, which is why the test that clears it puts it back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The AI panel and the daily message, the guided tour by click, by vessel and by contact (issue 14).
public class AiTourTests : InWorld
{
    /// <summary>
    /// Fetched anew on each call through the menu controller's Panel_IA reference, which reaches
    /// the panel even while it is inactive.
    /// </summary>
    static IAController Ia() { return Object.FindObjectOfType<InterfaceMenuController>().Panel_IA.GetComponent<IAController>(); }

    [Fact]
    public void AiZoneStopsPlayerAndPanelAnswersQuestions()
    {
        LogInToGarden();
        var panel = Ia().gameObject;
        var move = player.GetComponent<MAv_UniversalMove_01>();
        // The axis stays held at -1 so the avatar keeps trying to walk backwards; a position
        // unchanged over the next 0.5 s therefore shows that the zone stopped it, not released
        // input.
        Host.Axis("Vertical", -1f);
        Until(() => panel.activeSelf);
        Host.Run(0.3f);
        var stopped = player.transform.position;
        Host.Run(0.5f);
        Assert.True(Near(stopped, player.transform.position) && !move.enabled);

        Host.Click(GameObject.Find("IA_ok"));
        Host.Run(0.5f);
        Assert.Equal("", Ia().reponse_text.text);
        // The padded question must come back trimmed inside quotes in the reply, along with the
        // answer count.
        Host.Type(GameObject.Find("IA_question"), "  Where is the temple? ");
        Host.Click(GameObject.Find("IA_ok"));
        Until(() => Ia().reponse_text.text != "");
        Assert.Contains("\"Where is the temple?\" (5 answers", Ia().reponse_text.text);

        Host.Click(GameObject.Find("IA_exit"));
        Host.Run(0.3f);
        Assert.True(!panel.activeSelf && move.enabled);
        Host.Axis("Vertical", 0f);

        // in again, then out by any way: the panel closes and the controls come back
        player.transform.position = stopped + new Vector3(0f, 0f, 10f);
        Host.Run(0.5f);
        player.transform.position = stopped;
        Until(() => panel.activeSelf && !move.enabled);
        player.transform.position = stopped + new Vector3(0f, 0f, 10f);
        Host.Run(0.3f);
        Assert.True(!panel.activeSelf && move.enabled);
    }

    [Fact]
    public void DailyMessageComesAfterTwelveSecondsAndToggles()
    {
        LogIn();
        float start = Time.time;
        var daily = Object.FindObjectOfType<IAMessageController>();
        var image = daily.bouton_IAMessage.GetComponent<Image>();
        var sprites = new List<Sprite> { image.sprite };
        // Each frame asserts that less than 13 s have passed, so a message that never comes fails
        // instead of looping; with the check after the loop, this pins its arrival between 12 and
        // 13 s.
        while (daily.text_IAmessage.text == "")
        {
            Host.Frame();
            Assert.True(Time.time - start < 13f);
        }
        Assert.True(Time.time - start >= 12f);
        // Records the sprite each time it changes over 100 frames. The list already holds the
        // sprite from login, so the expected 1,2,1,2,1,2 means it started on image_bouton_1 and
        // then changed exactly five times, alternating. Any sprite other than image_bouton_1
        // counts as 2.
        for (int i = 0; i < 100; i++, Host.Frame()) if (image.sprite != sprites.Last()) sprites.Add(image.sprite);
        Assert.Equal(new[] { 1, 2, 1, 2, 1, 2 }, sprites.Select(s => s == daily.image_bouton_1 ? 1 : 2));
        Assert.Contains(StaticSwitches.langue == "English" ? "Hello" : "Bonjour", daily.text_IAmessage.text);

        // The first click must open the message panel and put the button back on its first sprite;
        // the second click closes the panel.
        Host.Click(daily.bouton_IAMessage.gameObject);
        Assert.True(daily.pannel_IAMessage.activeSelf && image.sprite == daily.image_bouton_1);
        Host.Click(daily.bouton_IAMessage.gameObject);
        Assert.False(daily.pannel_IAMessage.activeSelf);
    }

    [Fact]
    public void TourBringsPlayerOnBoardAndFollowsWaypoints()
    {
        LogInToGarden();
        Assert.Equal(3 + 4, GameObject.Find("Waypoints_visite").transform.childCount);
        var vehicle = GameObject.Find("Navette_visite");
        var turn = vehicle.transform.rotation;
        var end = GameObject.Find("Waypoint_2").transform.position;
        var terminal = GameObject.Find("Borne_visite");
        // The click starts the camera fade at once. 1.2 s later the player must be parented to the
        // shuttle, and 2 s after that the shuttle must be past z = 2.
        Host.Click(terminal);
        Assert.True(GameObject.Find("Main Camera").GetComponent<Animation>().IsPlaying("CameraFade"));
        Host.Run(1.2f);
        Assert.Equal(vehicle.transform, player.transform.parent);
        Host.Run(2f);
        Assert.True(vehicle.transform.position.z > 2f);

        // A second click pauses the tour, so after 1.6 s the shuttle must hold still for 0.5 s; a
        // third click must set it moving again.
        Host.Click(terminal);
        Host.Run(1.6f);
        var paused = vehicle.transform.position;
        Host.Run(0.5f);
        Assert.Equal(paused, vehicle.transform.position);
        Host.Click(terminal);
        Host.Run(1.6f);
        Assert.NotEqual(paused, vehicle.transform.position);

        float yaw = 0f;
        // Keeps the largest yaw seen on the way to Waypoint_2. Because eulerAngles.y lies between
        // 0 and 360, a turn to -10° reads as 350 and passes the 20° check, just as a turn to +25°
        // would.
        Until(() => { yaw = Mathf.Max(yaw, vehicle.transform.eulerAngles.y); return Near(vehicle.transform.position, end, 0.3f); });
        Assert.True(yaw > 20f);
        // On arrival the shuttle must turn back to its starting rotation, then stay at the end for
        // another second with the player still aboard.
        Until(() => vehicle.transform.rotation == turn);
        Host.Run(1f);
        Assert.True(Near(vehicle.transform.position, end, 0.3f) && player.transform.parent == vehicle.transform);
    }

    [Fact]
    public void TourSceneOpenedBeforeTheConnectionHasOneToListenOn()
    {
        // Clearing the static connection imitates opening the tour scene before any login.
        var kept = SFS2X_Connection.Connection;
        SFS2X_Connection.Connection = null;
        try
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("garden");
            Host.Run(0.5f);
            // A log line naming VisiteGuidee in a stack trace would mean the scene threw while
            // setting up without a connection.
            Assert.DoesNotContain(Host.Log, l => l.Contains("at VisiteGuidee."));
        }
        finally { SFS2X_Connection.Connection = kept; }
    }

    [Fact]
    public void BoardingByContactIsToldToOthersWhoSeeTheirRiders()
    {
        LogInToGarden();
        var bob = new Remote(server, "Bob", "garden");
        Until(() => GameObject.Find("remote_" + bob.Id));
        var remote = GameObject.Find("remote_" + bob.Id);
        var vehicle = GameObject.Find("Navette_visite");
        var sender = player.GetComponent<NetworkTransformSender>();
        // Placing the player 2 units above the shuttle is enough contact to board. Bob's client
        // must then get one ChildV that names the shuttle, with on set to true and the player's
        // own server id.
        player.transform.position = vehicle.transform.position + new Vector3(0f, 2f, 0f);
        Until(() => bob.Received("ChildV").Count == 1);
        var on = bob.Received("ChildV")[0];
        Assert.True(on.GetBool("on") && on.GetUtfString("nom_v") == "Navette_visite" && on.GetInt("sid") == SFS2X_Connection.Connection.MySelf.Id);
        // Aboard, the player rides as a child of the shuttle and stops sending its transform.
        // Moving 10 units along -x leaves the shuttle, which sends a second ChildV with on false
        // and undoes both.
        Assert.True(player.transform.parent == vehicle.transform && !sender.enabled);
        player.transform.position += new Vector3(-10f, 0f, 0f);
        Until(() => bob.Received("ChildV").Count == 2);
        Assert.True(!bob.Received("ChildV")[1].GetBool("on") && player.transform.parent == null && sender.enabled);

        // In the other direction, Bob's ChildV messages must parent and unparent his avatar and
        // switch its transform receiver off and back on.
        bob.Send("ChildV", "nom_v", "Navette_visite", "on", true);
        Until(() => remote.transform.parent == vehicle.transform);
        Assert.False(remote.GetComponent<NetworkTransformReceiver>().enabled);
        bob.Send("ChildV", "nom_v", "Navette_visite", "on", false);
        Until(() => remote.transform.parent == null);
        Assert.True(remote.GetComponent<NetworkTransformReceiver>().enabled);
    }

    [Fact]
    public void VesselTourSeatsThePilotWhoDrivesAlongWaypoints()
    {
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var vessel = GameObject.Find("Vessel_visite");
        var end = GameObject.Find("Waypoint_vessel_2").transform.position;
        var terminal = GameObject.Find("Borne_vessel");
        // another player's avatar walking into the terminal seats no one
        var bob = new Remote(server, "Bob", "garden");
        // Bob's avatar is given a body and walked onto the terminal by pose messages; 1.5 s later
        // the vessel must still have no parent.
        WalkTo(bob, BodyOf(bob), terminal.transform.position);
        Host.Run(1.5f);
        Assert.Null(vessel.transform.parent);
        Host.Click(terminal);
        // A click seats the admin, and the vessel becomes a child of the player; the player must
        // then stay put for 1.5 s.
        Until(() => vessel.transform.parent == player.transform);
        var seated = player.transform.position;
        Host.Run(1.5f);
        Assert.Equal(seated, player.transform.position);
        // the pilot's check comes 1 s after the request, before the seat (after the camera's 1 s fade): the pilot clicks again
        Host.Click(terminal);
        // After the second click the player must travel to Waypoint_vessel_2 with the vessel still
        // its child.
        Until(() => Near(player.transform.position, end, 0.3f));
        Assert.Equal(player.transform, vessel.transform.parent);
    }
}
