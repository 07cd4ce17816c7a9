/*
 * Tests how other players appear and how the local player's state reaches them, with Remote
 * clients on the same server acting as senders and observers. Incoming traffic is pushed with Send
 * or SendObject, and the local session is advanced with Host.Frame or Host.Run. Outgoing traffic
 * is read back through Received, Messages or Chat after ProcessEvents. The helpers find each
 * remote copy by its remote_<id> name, build "tr" messages and read their position back, and
 * create mounts that send their own poses.
 */
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OtherPlayersTests : InWorld
{
    /// <summary>
    /// GameObject.Find returns null when no copy exists, and a destroyed copy compares false.
    /// </summary>
    static GameObject RemoteOf(Remote r) { return GameObject.Find("remote_" + r.Id); }

    // The pose a client sends ("tr"), standing at p and playing the movement code an.
    static void SendPose(Remote r, Vector3 p, int an)
    {
        // Rotation is fixed at rx, ry, rz 0 and w 1, so only the position and An change between
        // calls.
        r.Send("tr", "x", p.x, "y", p.y, "z", p.z, "rx", 0f, "ry", 0f, "rz", 0f, "w", 1f, "An", an);
    }

    /// <summary>
    /// Reads only the position; rotation and An are ignored.
    /// </summary>
    static Vector3 PoseOf(ISFSObject tr) { return new Vector3(tr.GetFloat("x"), tr.GetFloat("y"), tr.GetFloat("z")); }

    [Fact]
    public void PlayersInRoomAppearWithNameTagsAndAreAskedForTheirPose()
    {
        var bob = new Remote(server, "Bob", "garden");
        var carol = new Remote(server, "Carol", "garden", "M", "D");
        // Sent before the local player logs in, so the single "ElLi" answer caught below must
        // carry this "05".
        bob.Send("SupR", "remov", "05");
        LogIn();
        var removed = new List<string>(); // the answer to GtEl, asked once both have come
        // The listener is added after LogIn but before Enter, so it catches answers that arrive
        // while entering the garden.
        SFS2X_Connection.Connection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e =>
        {
            if ((string)e.Params["cmd"] == "ElLi") removed.Add(((ISFSObject)e.Params["params"]).GetUtfString("remov"));
        });
        Enter("garden");
        Assert.NotNull(RemoteOf(bob).GetComponent<NetworkTransformReceiver>());
        Assert.NotNull(RemoteOf(carol));
        Assert.Equal(new[] { "05" }, removed);
        bob.Sfs.ProcessEvents();
        carol.Sfs.ProcessEvents();
        // On entry each present player gets exactly one message, and Bob's is an "f" command.
        Assert.Equal("f", bob.Messages.Single().GetUtfString("_cmd"));
        Assert.Single(carol.Messages);
        SendPose(bob, player.transform.position + new Vector3(0f, 0f, 4f), 2);
        Host.Run(0.5f);
        // A pose close to the local player brings Bob's name tag into the GUI, while the local
        // player's own name is not drawn.
        Assert.Contains("Bob", GUI.Drawn);
        Assert.DoesNotContain("Alice", GUI.Drawn);
    }

    [Fact]
    public void PlayerComingLaterAppearsAndLeavingIsRemoved()
    {
        LogInToGarden();
        var bob = new Remote(server, "Bob", "garden");
        Host.Run(0.1f);
        var remote = RemoteOf(bob);
        bob.Sfs.ProcessEvents();
        // A late arrival also receives an "f" command from the local client.
        Assert.Contains(bob.Messages, m => m.GetUtfString("_cmd") == "f");
        bob.Join("temple");
        Host.Run(0.1f);
        Assert.False(remote);
    }

    [Fact]
    public void OwnMovementReachesOthersAndTheirsMovesTheirCopySmoothly()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        // Counting first keeps "tr" messages sent during login out of the check.
        int before = bob.Received("tr").Count;
        var start = player.transform.position;
        Host.Axis("Vertical", 1f);
        Host.Run(0.5f);
        Host.Axis("Vertical", 0f);
        Host.Run(0.5f);
        var sent = bob.Received("tr").Skip(before).ToList();
        // Half a second of forward input must produce several messages and at least one unit of
        // movement; each message carries the local sid, and the last one matches the final
        // position.
        Assert.True(sent.Count > 2 && Vector3.Distance(start, player.transform.position) > 1f);
        Assert.All(sent, t => Assert.Equal(SFS2X_Connection.Connection.MySelf.Id, t.GetInt("sid")));
        Assert.True(Near(PoseOf(sent.Last()), player.transform.position));

        var remote = RemoteOf(bob);
        var target = player.transform.position + new Vector3(2f, 0f, 4f);
        SendPose(bob, target, 2);
        Host.Run(0.5f);
        Assert.True(Near(remote.transform.position, target));
        // The second pose is 4 units further in x. After 0.1 s the copy has covered between 0.5
        // and 3.5 of them, so it glides instead of jumping, and 0.2 s later it has arrived.
        SendPose(bob, target + new Vector3(4f, 0f, 0f), 4);
        Host.Run(0.1f);
        Assert.InRange(remote.transform.position.x - target.x, 0.5f, 3.5f);
        Host.Run(0.2f);
        Assert.True(Near(remote.transform.position, target + new Vector3(4f, 0f, 0f)));
        // Movement code 4 is kept on the copy's controller and appears as a Speed of 0.4 on its
        // Animator.
        Assert.Equal(4, remote.GetComponent<AvatarAnimController>().get_no_current_anim_mvnt());
        Assert.Equal(0.4f, remote.GetComponent<Animator>().GetFloat("Speed"));
    }

    // A mount of the player's, sending its pose.
    static GameObject Mount(string tag, Vector3 at)
    {
        var go = new GameObject(tag, typeof(MA_SpellOwner), typeof(NetworkTransformSender)) { tag = tag };
        go.transform.position = at;
        go.GetComponent<MA_SpellOwner>().ownerCode = StaticSwitches.sfs_id;
        go.GetComponent<NetworkTransformSender>().StartSending();
        return go;
    }

    [Fact]
    public void ObjectMessagesMakePlayerRobotAndUnicornSendTheirPoses()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        var robot = Mount("myRobot", new Vector3(5f, 1f, 5f));
        var unicorn = Mount("myUnicorn", new Vector3(-5f, 1f, 5f));
        Host.Run(0.2f);
        // The commands "f", "r" and "u" each ask for one object's pose: the player, the robot and
        // the unicorn, in that order.
        foreach (var (cmd, at) in new[] { ("f", player), ("r", robot), ("u", unicorn) })
        {
            int before = bob.Received("tr").Count;
            bob.SendObject("_cmd", cmd);
            // One frame must produce exactly one "tr" carrying that object's position; the robot
            // and the unicorn are 10 units apart, so a pose from the wrong object would fail.
            Host.Frame();
            var sent = bob.Received("tr").Skip(before).ToList();
            Assert.Single(sent);
            Assert.True(Near(PoseOf(sent[0]), at.transform.position));
        }
    }

    [Fact]
    public void PassengerFollowsItsPilotToTheScene()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        // Bob's "CSc" names the temple, and the local player loads it and joins the matching
        // server room.
        bob.SendObject("_cmd", "CSc", "_scene", "temple");
        Enter("temple");
        Assert.Equal("temple", RoomOf("Alice"));
    }

    [Fact]
    public void GesturesReachTheOthers()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        // Anim "Danse" with no 3 sets the copy's last animation, and the Animator float named
        // NoDanse becomes 3.
        bob.Send("an", "anim", "Danse", "no", 3f);
        Host.Frame();
        Assert.Equal("Danse", RemoteOf(bob).GetComponent<AvatarAnimController>().get_last_anim());
        Assert.Equal(3f, RemoteOf(bob).GetComponent<Animator>().GetFloat("NoDanse"));

        // A body with named clips seated on a chair: SimpleMove06_Anims plays "sit" each frame, the others get it once.
        var chair = new GameObject("chair01") { tag = "chair" };
        var seat = new GameObject("seat");
        seat.transform.SetParent(chair.transform);
        // The body sits under a child of a chair-tagged object; within 0.2 s exactly one "an" with
        // anim sit and the local sid reaches Bob.
        var body = new GameObject("body", typeof(Animation), typeof(NetworkTransformSender), typeof(SimpleMove06_Anims), typeof(AmISit));
        body.transform.SetParent(seat.transform);
        Host.Run(0.2f);
        var an = bob.Received("an");
        Assert.Single(an);
        Assert.Equal("sit", an[0].GetUtfString("anim"));
        Assert.Equal(SFS2X_Connection.Connection.MySelf.Id, an[0].GetInt("sid"));
        Assert.True(body.GetComponent<Animation>().IsPlaying("sit"));
    }

    [Fact]
    public void DancesTravelAsMovementCodes()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        player.GetComponentInChildren<AvatarAnimController>().Anim_avatar("Danse", 2f);
        Host.Run(0.2f);
        // Dance number 2 goes out as movement code 202 in the latest "tr".
        Assert.Equal(202, bob.Received("tr").Last().GetInt("An"));
        // Incoming code 105 is played as PAnim with NoPAnim set to 5.
        SendPose(bob, player.transform.position + new Vector3(0f, 0f, 4f), 105);
        Host.Run(0.5f);
        Assert.Equal("PAnim", RemoteOf(bob).GetComponent<AvatarAnimController>().get_last_anim());
        Assert.Equal(5f, RemoteOf(bob).GetComponent<Animator>().GetFloat("NoPAnim"));
    }

    [Fact]
    public void RidersPosesMoveTheirUnicornOrRobot()
    {
        var bob = new Remote(server, "Bob", "garden");
        var carol = new Remote(server, "Carol", "garden");
        LogInToGarden();
        var unicorn = new GameObject("unicorn", typeof(Animator), typeof(AudioSource), typeof(AudioUnicorn), typeof(UnicornAnimController), typeof(NetworkTransformReceiverUnicorn)) { tag = "myUnicorn" };
        var mine = new GameObject("mine", typeof(Animation), typeof(RobotAnimController), typeof(NetworkTransformReceiverRobot)) { tag = "myRobot" }; // found first by the tag
        var robot = new GameObject("robot", typeof(Animation), typeof(RobotAnimController), typeof(NetworkTransformReceiverRobot)) { tag = "myRobot" };
        // Each rider's copy is parented to a mount, so the poses from Bob and Carol must move the
        // unicorn and the robot they sit on.
        RemoteOf(bob).transform.SetParent(unicorn.transform);
        RemoteOf(carol).transform.SetParent(robot.transform);
        var p = player.transform.position;
        SendPose(bob, p + new Vector3(3f, 0f, 3f), 3);
        SendPose(carol, p + new Vector3(-3f, 0f, 3f), 3);
        Host.Run(0.5f);
        Assert.True(Near(unicorn.transform.position, p + new Vector3(3f, 0f, 3f)));
        Assert.Equal(3, unicorn.GetComponent<UnicornAnimController>().get_no_current_anim_mvnt());
        Assert.True(Near(robot.transform.position, p + new Vector3(-3f, 0f, 3f)));
        Assert.Equal(3, robot.GetComponent<RobotAnimController>().get_no_current_anim_mvnt());
        // The first myRobot object has no rider and stays at the origin, so the robot that moves
        // is the rider's parent and not the first tag match.
        Assert.True(Near(mine.transform.position, Vector3.zero));
    }

    [Fact]
    public void ChatLinesReachTheRoomAndFlashTheChatButton()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        var chat = Object.FindObjectOfType<ChatController>();
        var move = player.GetComponent<MAv_UniversalMove_01>();
        ClickLabel("Chat");
        Assert.True(chat.panel_chat.activeSelf);
        Host.Key("return");
        Assert.True(chat.msgField.enabled);
        // Return opens the field and sets enterKey; while it is set, forward input does not move
        // the player, as checked after typing.
        Assert.True(move.enterKey);
        var at = player.transform.position;
        Host.Axis("Vertical", 1f);
        Host.Type(chat.msgField.gameObject, "Hello");
        Host.Run(0.2f);
        Host.Axis("Vertical", 0f);
        Assert.True(Near(player.transform.position, at));
        Host.Key("return");
        Assert.False(chat.msgField.enabled);
        Assert.False(move.enterKey);
        Host.Frame();
        bob.Sfs.ProcessEvents();
        // Bob sees the line under the sender's name, while the local log shows it as You.
        Assert.Equal(new[] { "Alice : Hello" }, bob.Chat);
        Assert.EndsWith("You : </color></b> Hello\n", chat.chat_text.text);

        var button = Object.FindObjectsOfType<Button>().Select(b => b.GetComponentInChildren<Text>()).First(t => t?.text == "Chat");
        var normal = button.color;
        bob.Say("Hi");
        Host.Frame();
        Assert.EndsWith("Bob : </color></b> Hi\n", chat.chat_text.text);
        // A line from Bob turns the Chat button orange; it is back to normal at 0.3 s and orange
        // again at 0.9 s, so the button blinks.
        Assert.Equal(new Color(1f, 0.64f, 0f), button.color);
        Host.Run(0.3f);
        Assert.Equal(normal, button.color);
        Host.Run(0.6f);
        Assert.Equal(new Color(1f, 0.64f, 0f), button.color);
    }

    [Fact]
    public void EmptyChatLineSendsNothing()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        ClickLabel("Chat");
        Host.Key("return");
        // Pressing return twice with nothing typed sends no chat and leaves the local log empty.
        Host.Key("return");
        bob.Sfs.ProcessEvents();
        Assert.Empty(bob.Chat);
        Assert.Equal("", Object.FindObjectOfType<ChatController>().chat_text.text);
    }

    [Fact]
    public void CentralizeSummonsTheClickedPlayerNextToTheAdmin()
    {
        var bob = new Remote(server, "Bob", "garden");
        var carol = new Remote(server, "Carol", "temple");
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        ClickLabel("Centralize");
        // Centralize arms the next click on a player's name; Bob, who was clicked, gets one
        // "Rctr", and Carol in the temple gets none.
        ClickLabel("Bob");
        var rctr = bob.Received("Rctr").Single();
        var p = player.transform.position;
        Assert.Equal(bob.Id, rctr.GetInt("pl_s"));
        // ct_r is Bob's own room id, and x_c and z_c are whole numbers read with GetInt that must
        // lie 0 to 3 units above the admin's x and z.
        Assert.Equal(bob.Sfs.LastJoinedRoom.Id, rctr.GetInt("ct_r"));
        Assert.InRange(rctr.GetInt("x_c") - p.x, 0f, 3f);
        Assert.InRange(rctr.GetInt("z_c") - p.z, 0f, 3f);
        Assert.Empty(carol.Received("Rctr"));
    }

    [Fact]
    public void SummonedPlayerMovesToTheSummonerAndSendsItsPose()
    {
        var bob = new Remote(server, "Bob", "garden", "M", "A", "111111");
        LogInToGarden();
        var me = SFS2X_Connection.Connection;
        // Bob's "Src" targets the local player in its current room and carries the point (7, 1,
        // 9).
        bob.Send("Src", "x_c", 7, "y_c", 1, "z_c", 9, "pl_s", me.MySelf.Id, "ct_r", me.LastJoinedRoom.Id);
        Host.Frame();
        // One frame is enough for the move, and the last "tr" reports the new position to the
        // others.
        Assert.True(Near(player.transform.position, new Vector3(7f, 1f, 9f), 0.1f));
        Assert.True(Near(PoseOf(bob.Received("tr").Last()), new Vector3(7f, 1f, 9f), 0.1f));
    }
}
