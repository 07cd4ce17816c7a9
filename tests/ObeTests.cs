/*
 * Tests the out-of-body feature from both sides: the local player leaves its avatar as a formal
 * body and moves as an ether, and remote players' "ObSa" and "ObSo" messages split and rejoin
 * their copies. Each local test opens the OBE button with Obe(), advances time with Host.Run, then
 * checks parenting, tags, object names, component states and what a Remote observer received. In
 * each local test Obe() is used twice, first to leave the body and then to return to it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ObeTests : InWorld
{
    /// <summary>
    /// Looks the buttons up again on each call, so buttons shown after the Effects click are found;
    /// FindObjectsOfType skips inactive objects, so a hidden OBE button counts as absent.
    /// </summary>
    static Button[] Buttons() => UnityEngine.Object.FindObjectsOfType<Button>();

    // Effects -> OBE as a person clicks it (the Effects panel opened first when it is not shown).
    static void Obe()
    {
        // A button with no Text child or a null text gives null here, and the == true turns that
        // into false instead of throwing.
        Func<Button, bool> named = b => b.GetComponentInChildren<Text>()?.text?.StartsWith("OBE") == true;
        if (!Buttons().Any(named)) ClickLabel("Effects");
        // First throws when no button matches even after Effects was clicked, so a missing OBE
        // entry fails the test at this point.
        Host.Click(Buttons().First(named).gameObject);
    }

    /// <summary>
    /// FindWithTag returns null when no object has the tag, which is how the tests check that the
    /// ether is gone after returning.
    /// </summary>
    static GameObject Ether() => GameObject.FindWithTag("LocalEther");

    [Fact]
    public void LeavingAndReturningToTheBody()
    {
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        // Bob joins the same room to record what the local client sends while leaving and
        // returning.
        var bob = new Remote(server, "Bob", "garden");
        Host.Run(0.5f);
        var formal = GameObject.FindWithTag("localAvatar");
        // The body's position before leaving: the body must stay there, and the player must come
        // back to it.
        var at = formal.transform.position;
        Obe();
        Host.Run(0.2f);
        // Leaving makes the ether a child of the player, two units above it, while the formal body
        // is detached (parent null), so moving the player no longer drags it along.
        Assert.Same(player.transform, Ether().transform.parent);
        Assert.True(Near(Ether().transform.position, player.transform.position + new Vector3(0f, 2f, 0f)));
        Assert.Null(formal.transform.parent);
        Assert.False(formal.GetComponent<AvatarAnimController>().enabled);
        Assert.True(formal.GetComponent<Animator>().GetBool("Obe"));
        Assert.True(GameObject.Find("Flash").activeSelf);
        Assert.True(Camera.main.GetComponent<Effet_OBE>().enabled);
        // Exactly one "obu" reaches Bob, and its x matches the body's x to three decimal places.
        var obu = bob.Received("obu").Single();
        Assert.Equal(at.x, obu.GetFloat("x"), 3);

        // Moving the player 5 units in x and 3 in z must leave the body where it was.
        player.transform.position += new Vector3(5f, 0f, 3f);
        Host.Run(0.2f);
        Assert.True(Near(formal.transform.position, at));
        Obe();
        // After this wait the ether is destroyed and the player, not the body, is back within 0.3
        // of the starting point.
        Host.Run(1f);
        Assert.Null(Ether());
        Assert.Same(player.transform, formal.transform.parent);
        Assert.True(Near(player.transform.position, at, 0.3f));
        Assert.True(formal.GetComponent<AvatarAnimController>().enabled);
        Assert.False(formal.GetComponent<Animator>().GetBool("Obe"));
        Assert.False(Camera.main.GetComponent<Effet_OBE>().enabled);
        Assert.Single(bob.Received("obo"));
    }

    [Fact]
    public void MountAndWingsFollowTheBodies()
    {
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var spells = player.GetComponent<DB_PersonalSpells_03>();
        var move = player.GetComponent<MAv_UniversalMove_01>();
        var formal = GameObject.FindWithTag("localAvatar");
        spells.launch_wings();
        spells.launch_shuttle();
        // Gives the shuttle clone time to exist before it is looked up by name.
        Host.Run(2.5f);
        var shuttle = GameObject.Find("151_1(Clone)");
        Host.Click(shuttle.transform.Find("PilotSeat").gameObject);
        Assert.True(move.drivingShuttle);
        Obe();
        Host.Run(0.2f);
        // While out of body the shuttle is re-parented to the formal body and driving is switched
        // off, and the wings show on the ether.
        Assert.Same(formal.transform, shuttle.transform.parent);
        Assert.False(move.drivingShuttle);
        Assert.True(DB_PersonalSpells_03.FindInChildren(Ether(), "FaeAiles").activeSelf);
        // The player moves before returning, so the shuttle, driving and wings must come back to
        // the player after a real displacement.
        player.transform.position += new Vector3(0f, 4f, 6f);
        Obe();
        Host.Run(1f);
        Assert.Null(Ether());
        Assert.Same(player.transform, shuttle.transform.parent);
        Assert.True(move.drivingShuttle);
        Assert.True(spells.is_wingsOn());
    }

    // The temple (which forbids it in the example) allows out of body here, so that one can stay out of body there.
    [Fact]
    public void ReturningFromAnotherSceneLoadsTheFormalBodysScene()
    {
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var at = player.transform.position;
        Obe();
        Host.Run(0.2f);
        ClickLabel("Scenes");
        ClickLabel("Temple");
        Enter("temple");
        Assert.NotNull(Ether());
        // In the temple only the ether exists; nothing carries the localAvatar tag because the
        // body stayed in the garden.
        Assert.Null(GameObject.FindWithTag("localAvatar"));
        Obe();
        // The first "LoadScene garden" came from the login; a second one shows that returning
        // switches back to the body's scene.
        Until(() => Host.Log.Count(l => l == "LoadScene garden") == 2);
        Enter("garden");
        Host.Run(1f);
        Assert.Null(Ether());
        var formal = GameObject.FindWithTag("localAvatar");
        Assert.Same(player.transform, formal.transform.parent);
        // RoomOf checks the server side as well: the player is in the garden room again.
        Assert.True(Near(player.transform.position, at, 0.3f));
        Assert.Equal("garden", RoomOf("CYNOREL"));
    }

    /// <summary>
    /// Bob's "ObSa" places his body at (2, 1, 0) in the garden; the split and late-arrival tests
    /// check the body against that point.
    /// </summary>
    static void LeaveBody(Remote r) =>
        r.Send("ObSa", "type", "C", "genre", "F", "x", 2f, "y", 1f, "z", 0f, "t", 0f, "u", 0f, "v", 0f, "w", 1f, "wings", 0, "an", 0, "nom_sc", "garden");

    [Fact]
    public void AnotherPlayerSplitsAndReturns()
    {
        LogInToGarden();
        var bob = new Remote(server, "Bob", "garden");
        Host.Run(0.5f);
        var body = GameObject.Find("remote_" + bob.Id);
        LeaveBody(bob);
        // After "ObSa" the existing copy is renamed formalRemote_<id> and moved to (2, 1, 0),
        // while a new Humanoid-tagged object takes the remote_<id> name.
        Host.Run(2.2f);
        Assert.Same(body, GameObject.Find("formalRemote_" + bob.Id));
        Assert.True(Near(body.transform.position, new Vector3(2f, 1f, 0f)));
        var ether = GameObject.Find("remote_" + bob.Id);
        Assert.NotSame(body, ether);
        Assert.Equal("Humanoid", ether.tag);
        // Bob's next "tr" moves only the new object; the body stays at (2, 1, 0).
        bob.Send("tr", "x", 6f, "y", 3f, "z", 1f, "w", 1f);
        Host.Run(0.5f);
        Assert.True(Near(ether.transform.position, new Vector3(6f, 3f, 1f)));
        Assert.True(Near(body.transform.position, new Vector3(2f, 1f, 0f)));

        bob.Send("ObSo");
        Host.Run(2.7f);
        // Assert.False relies on Unity's bool conversion of a destroyed object: after "ObSo" the
        // ether is gone and the body takes back the remote_<id> name.
        Assert.False(ether);
        Assert.Same(body, GameObject.Find("remote_" + bob.Id));
        Assert.Null(GameObject.Find("formalRemote_" + bob.Id));
    }

    // Another player riding his robot, then his unicorn, leaves his body and returns to it: the mount follows him again.
    [Fact]
    public void AnotherPlayerOnHisMountSplitsAndReturns()
    {
        LogInToGarden();
        var bob = new Remote(server, "Bob", "garden");
        Host.Run(0.5f);
        foreach (var mount in new[] { "152", "153" })
        {
            bob.Send("AdTSp", "effect", mount, "destinary", "", "fugace", false);
            Host.Run(2.5f);
            bob.Send("onSt", "onOf", 1, "spellCode", mount);
            Host.Run(0.2f);
            // Riding makes the mount clone the root of Bob's copy; finding the same root after the
            // return shows the mount went back to him.
            var ridden = GameObject.Find("remote_" + bob.Id).transform.root;
            Assert.Equal(mount + "(Clone)", ridden.name);
            LeaveBody(bob);
            Host.Run(2.2f);
            bob.Send("ObSo");
            Host.Run(2.7f);
            Assert.Same(ridden, GameObject.Find("remote_" + bob.Id).transform.root);
            var to = new Vector3(3f, 1f, mount == "152" ? 7f : -7f);
            bob.Send("tr", "x", to.x, "y", to.y, "z", to.z, "w", 1f);
            Host.Run(0.5f);
            Assert.True(Near(ridden.position, to));
            // onOf 2 closes the pass before the next mount code is spawned.
            bob.Send("onSt", "onOf", 2, "spellCode", mount);
            Host.Run(0.2f);
        }
    }

    [Fact]
    public void OneAlreadyOutWhenArrivingAndOneLeavingTheRoom()
    {
        var bob = new Remote(server, "Bob", "garden");
        // Bob is already out of body before the local login, so the body and the ether must both
        // be created when the local player arrives.
        LeaveBody(bob);
        LogInToGarden();
        Host.Run(0.5f);
        var body = GameObject.Find("formalRemote_" + bob.Id);
        Assert.True(Near(body.transform.position, new Vector3(2f, 1f, 0f)));
        Assert.NotNull(GameObject.Find("remote_" + bob.Id));
        // When Bob moves to the temple, both his body and his ether are removed.
        bob.Join("temple");
        Host.Run(0.5f);
        Assert.Null(GameObject.Find("formalRemote_" + bob.Id));
        Assert.Null(GameObject.Find("remote_" + bob.Id));
    }
}
