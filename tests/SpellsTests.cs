/*
 * Tests the local player's personal spells and mounts with remote clients watching. It covers
 * effects toggled from the menus, mounts summoned, ridden and dismissed, vessels, race spells,
 * state restored after spawn, and which launches each rights level lets through. WithBob logs an
 * account in and places one remote beside it, so each launch is checked both in the scene and in
 * the messages that remote receives. Menu clicks entries by their labels, and Seat presses a seat
 * button found by its private button name. Several tests move mounts apart before clicking so each
 * click reaches the intended one.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpellsTests : InWorld
{
    DB_PersonalSpells_03 Spells => player.GetComponent<DB_PersonalSpells_03>();

    // The admin in the garden with Bob (a second client) in the room; Bob's avatar stands beside him.
    Remote WithBob(string name = "CYNOREL", string button = "avatarCynorel_A")
    {
        LogInToGarden(name, button);
        var bob = new Remote(server, "Bob", "garden");
        // The half-second runs let the join, and then the transform message, arrive before tests
        // look for the remote's avatar.
        Host.Run(0.5f);
        bob.Send("tr", "x", 2f, "y", 1f, "z", 0f, "w", 1f);
        Host.Run(0.5f);
        return bob;
    }

    /// <summary>
    /// Null when that remote's avatar is not in the scene.
    /// </summary>
    GameObject Of(Remote r) => GameObject.Find("remote_" + r.Id);

    static Button[] Buttons() => UnityEngine.Object.FindObjectsOfType<Button>();

    // A menu entry as a person clicks it: the main menu button first when its panel is not shown.
    static void Menu(string menu, string entry)
    {
        // Matches the bare label and its On and Off forms, so toggled entries are found in either
        // state.
        Func<Button, bool> named = b => new[] { entry, entry + " On", entry + " Off" }.Contains(b.GetComponentInChildren<Text>()?.text);
        // No button with the label means its panel is not shown, so the menu's own label is
        // clicked first.
        if (!Buttons().Any(named)) ClickLabel(menu);
        Host.Click(Buttons().First(named).gameObject);
    }

    // The main menu's seat button (its label is "Seat Off").
    static void Seat(string name)
    {
        // The label does not name the seat, so the private button_menu field is read by reflection
        // and the button whose Button_menu Name matches is clicked.
        var field = typeof(ButtonMenuController).GetField("button_menu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Host.Click(Buttons().First(b => b.GetComponent<ButtonMenuController>() is ButtonMenuController c && ((Button_menu)field.GetValue(c))?.Name == name).gameObject);
    }

    /// <summary>
    /// True when the FaeAiles child is active. Used alike for the local avatar, a remote avatar and
    /// the ether body.
    /// </summary>
    static bool Wings(GameObject avatar) => DB_PersonalSpells_03.FindInChildren(avatar, "FaeAiles").activeSelf;

    [Fact]
    public void AuraOnAndOffAlsoTransient()
    {
        var bob = WithBob();
        Menu("Effects", "Aura");
        Host.Run(0.2f);
        Assert.NotNull(player.transform.Find("141(Clone)"));
        // Exactly one Sp message, with effect 141, must reach the remote.
        Assert.Equal("141", bob.Received("Sp").Single().GetUtfString("effect"));
        bob.Send("AdTSp", "effect", "141", "destinary", "", "fugace", false);
        Host.Run(0.2f);
        // The remote's own aura goes on its avatar and is owned by its id.
        Assert.Equal(bob.Id, Of(bob).transform.Find("141(Clone)").GetComponent<MA_SpellOwner>().ownerCode);
        Menu("Effects", "Aura");
        bob.Send("DlSp", "effect", "141");
        Host.Run(0.2f);
        Assert.Null(player.transform.Find("141(Clone)"));
        Assert.Null(Of(bob).transform.Find("141(Clone)"));
        // Switching both auras off leaves two DSp messages at the remote.
        Assert.Equal(2, bob.Received("DSp").Count);
        // With fugace_01 set and time_01 at 1 s, the aura is expected at 0.5 s and gone once 1.5 s
        // have passed.
        Spells.fugace_01 = true;
        Spells.time_01 = 1f;
        Menu("Effects", "Aura");
        Host.Run(0.5f);
        Assert.NotNull(player.transform.Find("141(Clone)"));
        Host.Run(1f);
        Assert.Null(player.transform.Find("141(Clone)"));
    }

    [Fact]
    public void WingsOnAndOff()
    {
        var bob = WithBob();
        var avatar = GameObject.FindWithTag("localAvatar");
        Menu("Effects", "Wings");
        bob.Send("AdTSp", "effect", "142", "destinary", "", "fugace", false);
        Host.Run(0.2f);
        Assert.True(Wings(avatar));
        Assert.True(Wings(Of(bob)));
        Assert.Contains(bob.Received("Sp"), p => p.GetUtfString("effect") == "142");
        Menu("Effects", "Wings");
        bob.Send("DlSp", "effect", "142");
        Host.Run(0.2f);
        Assert.False(Wings(avatar));
        Assert.False(Wings(Of(bob)));
        // After switching to OBE, wings go on the object tagged LocalEther and the avatar keeps
        // none.
        Menu("Effects", "OBE");
        Menu("Effects", "Wings");
        Host.Run(0.2f);
        Assert.True(Wings(GameObject.FindWithTag("LocalEther")));
        Assert.False(Wings(avatar));
    }

    // The menu has no Ray button yet: launch_ray is what its click calls.
    [Fact]
    public void RayOnAndOffAndCastAtClickedPlayer()
    {
        var bob = WithBob();
        Spells.launch_ray();
        Host.Run(0.2f);
        Assert.NotNull(player.transform.Find("150(Clone)"));
        Spells.launch_ray();
        Host.Run(0.2f);
        Assert.Null(player.transform.Find("150(Clone)"));
        // Clicking a remote's avatar casts the ray at it: the last Sp names that remote's id as
        // destinary.
        Host.Click(Of(bob));
        Host.Run(0.2f);
        Assert.NotNull(player.transform.Find("150(Clone)"));
        Assert.Equal(bob.Id.ToString(), bob.Received("Sp").Last().GetUtfString("destinary"));
    }

    [Fact]
    public void MountsSummonedAfterParticlesAndDismissed()
    {
        var bob = WithBob();
        // Each mount entry toggles its mount; the second pass below dismisses them all.
        foreach (var m in new[] { "Shuttle", "Robot", "Unicorn" }) Menu("Mounts", m);
        bob.Send("AdTSp", "effect", "151", "destinary", "", "fugace", false);
        Host.Run(0.2f);
        // At 0.2 s only the summoning particles exist; the mounts themselves appear after the
        // further 2 s.
        Assert.NotNull(GameObject.Find("ShuttleParticles(Clone)"));
        Assert.NotNull(GameObject.Find("BotParticles(Clone)"));
        Assert.Null(GameObject.Find("151_1(Clone)"));
        Host.Run(2f);
        var shuttle = GameObject.Find("151_1(Clone)");
        // Own mounts carry the _1 suffix and the local owner code, while the remote's shuttle
        // 151(Clone) shows its owner's name.
        Assert.Equal(" CYNOREL  's Shuttle", shuttle.GetComponentInChildren<TextMesh>().text);
        Assert.Equal(StaticSwitches.sfs_id, GameObject.Find("152_1(Clone)").GetComponent<MA_SpellOwner>().ownerCode);
        Assert.NotNull(GameObject.Find("154(Clone)"));
        Assert.Equal("Bob's Shuttle", GameObject.Find("151(Clone)").GetComponentInChildren<TextMesh>().text);
        // Sp messages from the remote itself are filtered out by sid, leaving the local launches
        // in the order 151, 152, 154.
        Assert.Equal(new[] { "151", "152", "154" }, bob.Received("Sp").Where(p => p.GetInt("sid") != bob.Id).Select(p => p.GetUtfString("effect")));
        foreach (var m in new[] { "Shuttle", "Robot", "Unicorn" }) Menu("Mounts", m);
        bob.Send("DlSp", "effect", "151");
        Host.Run(0.7f);
        foreach (var n in new[] { "151_1(Clone)", "152_1(Clone)", "154(Clone)", "151(Clone)" }) Assert.Null(GameObject.Find(n));
    }

    [Fact]
    public void OwnMountsRiddenAndLeft()
    {
        var bob = WithBob();
        foreach (var m in new[] { "Shuttle", "Robot", "Unicorn" }) Menu("Mounts", m);
        // Two and a half seconds cover the particles and the summoning.
        Host.Run(2.5f);
        var move = player.GetComponent<MAv_UniversalMove_01>();
        var shuttle = GameObject.Find("151_1(Clone)");
        var robot = GameObject.Find("152_1(Clone)");
        var unicorn = GameObject.Find("154(Clone)");
        // Moves the robot and the unicorn 8 units in opposite directions along x, so the mounts
        // stand apart for the clicks.
        robot.transform.position += new Vector3(8f, 0f, 0f);
        unicorn.transform.position -= new Vector3(8f, 0f, 0f);
        Host.Click(shuttle.transform.Find("PilotSeat").gameObject);
        Assert.Same(player.transform, shuttle.transform.parent);
        Assert.True(move.drivingShuttle);
        // onOf 1 is sent on boarding and 2 on leaving.
        Assert.Equal(1, bob.Received("OnSt").Last().GetInt("onOf"));
        // The shuttle is raised before leaving, so its stored Y differs from the start height when
        // a newcomer asks for it below.
        shuttle.transform.position += new Vector3(0f, 3f, 0f);
        Seat("Shuttle seat");
        Assert.Null(shuttle.transform.parent);
        Assert.False(move.drivingShuttle);
        Assert.Equal(2, bob.Received("OnSt").Last().GetInt("onOf"));

        // Sitting on the robot hands movement to it: the player's own mover is disabled, the
        // robot's enabled, and the robot becomes the player's root.
        Host.Click(robot.GetComponentInChildren<DB_SeatOnMyOwnRobot>().gameObject);
        Assert.True(StaticSwitches.LinkedToRobot);
        Assert.Same(robot.transform, player.transform.root);
        Assert.False(move.enabled);
        Assert.True(robot.GetComponent<MAv_UniversalMove_01>().enabled);
        var from = robot.transform.position;
        Host.Axis("Vertical", 1f);
        Host.Run(0.5f);
        Host.Axis("Vertical", 0f);
        // Half a second of forward input must move the robot by more than half a unit.
        Assert.True(Vector3.Distance(from, robot.transform.position) > 0.5f);
        Seat("Robot seat");
        Assert.False(StaticSwitches.LinkedToRobot);
        Assert.Null(player.transform.parent);
        Assert.True(move.enabled);

        Host.Click(unicorn.transform.Find("Body").gameObject);
        Assert.True(StaticSwitches.LinkedToUnicorn);
        Assert.Same(unicorn.transform.Find("PilotSeat"), player.transform.parent);
        Seat("Unicorn seat");
        Assert.False(StaticSwitches.LinkedToUnicorn);
        Assert.Null(player.transform.parent);

        // stored poses: a newcomer gets the parked shuttle where it was left
        var carl = new Remote(server, "Carl", "garden");
        // A newcomer's request is answered with SpLi entries. Both carry linked 2, with the
        // shuttle's raised Y and the unicorn's shifted X compared to 3 decimals.
        carl.Send("ListRmPlSpObe");
        Host.Run(0.2f);
        var parked = carl.Received("SpLi").Single(p => p.GetUtfString("effect") == "151");
        Assert.Equal(2, parked.GetInt("linked"));
        Assert.Equal(shuttle.transform.position.y, parked.GetFloat("Y"), 3);
        var left = carl.Received("SpLi").Single(p => p.GetUtfString("effect") == "154");
        Assert.Equal(2, left.GetInt("linked"));
        Assert.Equal(unicorn.transform.position.x, left.GetFloat("X"), 3);
    }

    [Fact]
    public void OthersSeenRidingTheirMounts()
    {
        var bob = WithBob();
        Menu("Mounts", "Shuttle"); // the player's own shuttle before Bob's, his unicorn after
        bob.Send("AdTSp", "effect", "151", "destinary", "", "fugace", false);
        bob.Send("AdTSp", "effect", "153", "destinary", "", "fugace", false);
        Host.Run(2.5f);
        var shuttle = GameObject.Find("151(Clone)");
        var unicorn = GameObject.Find("153(Clone)");
        // Moves the remote's unicorn aside, and the local one the other way below, so the mounts
        // stand apart.
        unicorn.transform.position += new Vector3(8f, 0f, 0f);
        Menu("Mounts", "Unicorn");
        Host.Run(2.5f);
        var mine = GameObject.Find("151_1(Clone)");
        var myUnicorn = GameObject.Find("154(Clone)");
        myUnicorn.transform.position -= new Vector3(8f, 0f, 0f);
        // The local unicorn is turned 90 degrees, so the check below can tell that the remote's
        // unicorn turns with its rider and not like this one.
        myUnicorn.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Host.Click(mine.transform.Find("PilotSeat").gameObject);
        Assert.Same(player.transform, mine.transform.parent);
        // onSt with onOf 1 and 151 seats the remote on its shuttle. The shuttle becomes a child of
        // the remote's avatar, with its pilot seat at the avatar's position.
        bob.Send("onSt", "onOf", 1, "spellCode", "151");
        Host.Run(0.2f);
        Assert.Same(Of(bob).transform, shuttle.transform.parent);
        Assert.True(Near(Of(bob).transform.position, shuttle.transform.Find("PilotSeat").position));
        // A transform message then carries the shuttle along, so its pilot seat reaches (5, 6, 0).
        bob.Send("tr", "x", 5f, "y", 6f, "z", 0f, "w", 1f);
        Host.Run(0.5f);
        Assert.True(Near(shuttle.transform.Find("PilotSeat").position, new Vector3(5f, 6f, 0f)));
        bob.Send("onSt", "onOf", 2, "spellCode", "151");
        Host.Run(0.2f);
        Assert.Null(shuttle.transform.parent);
        Seat("Shuttle seat"); // the player leaves his own shuttle: his avatar, not Bob's, stands up
        Assert.Null(mine.transform.parent);
        Assert.False(GameObject.FindWithTag("localAvatar").GetComponent<Animator>().GetBool("SitOnSeat"));

        // For the unicorn the relation is reversed: the unicorn becomes the root above the
        // remote's avatar and follows the transform to (9, 1, 4).
        bob.Send("onSt", "onOf", 1, "spellCode", "153");
        Host.Run(0.2f);
        Assert.Same(unicorn.transform, Of(bob).transform.root);
        Assert.True(Quaternion.Angle(unicorn.transform.rotation, Of(bob).transform.rotation) < 1f); // not turned as the player's unicorn
        bob.Send("tr", "x", 9f, "y", 1f, "z", 4f, "w", 1f);
        Host.Run(0.5f);
        Assert.True(Near(unicorn.transform.position, new Vector3(9f, 1f, 4f)));
    }

    [Fact]
    public void OtherOnAUnicornOfTheSameKind_MineStaysFreeAndRidden()
    {
        var bob = WithBob();
        bob.Send("AdTSp", "effect", "154", "destinary", "", "fugace", false);
        Menu("Mounts", "Unicorn");
        Host.Run(2.5f);
        // Both unicorns are 154 clones tagged myUnicorn, so the local one is picked by its owner
        // code.
        var mine = GameObject.FindGameObjectsWithTag("myUnicorn").Single(u => u.GetComponent<MA_SpellOwner>().ownerCode == StaticSwitches.sfs_id);
        mine.transform.position -= new Vector3(8f, 0f, 0f);
        // The remote mounting its own unicorn of the same kind must leave the local one free to
        // ride.
        bob.Send("onSt", "onOf", 1, "spellCode", "154");
        Host.Run(0.2f);
        Host.Click(mine.transform.Find("Body").gameObject);
        Assert.Same(mine.transform.Find("PilotSeat"), player.transform.parent);
        bob.Send("onSt", "onOf", 2, "spellCode", "154");
        Host.Run(0.2f);
        Seat("Unicorn seat");
        Assert.Null(player.transform.parent);
    }

    [Fact]
    public void OthersOnTheirRobots_EachRobotFollowsItsRiderAndMineStaysFree()
    {
        var bob = new Remote(server, "Bob", "garden");
        var carol = new Remote(server, "Carol", "garden");
        // Both remotes summon robots before the local login, so both robots arrive with the world.
        foreach (var r in new[] { bob, carol }) r.Send("AdTSp", "effect", "152", "destinary", "", "fugace", false);
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        Menu("Mounts", "Robot");
        Host.Run(2.5f);
        var mine = GameObject.Find("152_1(Clone)");
        mine.transform.position += new Vector3(8f, 0f, 0f);
        // Each remote's robot is found by tag and owner. Its transform receiver is enabled only
        // while its owner rides it.
        Func<Remote, NetworkTransformReceiverRobot> receiver = r => GameObject.FindGameObjectsWithTag("myRobot")
            .Single(g => g.GetComponent<MA_SpellOwner>().ownerCode == r.Id).GetComponent<NetworkTransformReceiverRobot>();
        bob.Send("onSt", "onOf", 1, "spellCode", "152");
        Host.Run(0.2f);
        Assert.Same(receiver(bob).transform, Of(bob).transform.root);
        Assert.True(receiver(bob).enabled);
        Assert.False(receiver(carol).enabled);
        // The second rider mounts before the first leaves, so the first rider's dismount must not
        // disable the second's receiver.
        carol.Send("onSt", "onOf", 1, "spellCode", "152");
        Host.Run(0.2f);
        bob.Send("onSt", "onOf", 2, "spellCode", "152");
        Host.Run(0.2f);
        Assert.Null(Of(bob).transform.parent);
        Assert.False(receiver(bob).enabled);
        Assert.True(receiver(carol).enabled);
        Assert.Same(receiver(carol).transform, Of(carol).transform.root);
        // The local robot must still be free to sit on after both remote riders.
        Host.Click(mine.GetComponentInChildren<DB_SeatOnMyOwnRobot>().gameObject);
        Assert.True(StaticSwitches.LinkedToRobot);
        Assert.Same(mine.transform, player.transform.root);
    }

    [Fact]
    public void VesselSummonedRegisteredAndDismissed()
    {
        var bob = WithBob();
        Menu("Mounts", "Vessel");
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("VesselParticles(Clone)"));
        Host.Run(2f);
        // The vessel object is named after the local player's server id.
        string id = "Vessel_" + StaticSwitches.sfs_id;
        var vessel = GameObject.Find(id);
        Assert.NotNull(vessel);
        Assert.Equal(id, bob.Received("AdVessel").Single().GetUtfString("idvessel"));
        // GtVsslSc asks the server for the registered vessels; the local one must be listed with
        // its z position.
        bob.Send("GtVsslSc");
        Host.Run(0.2f);
        var registered = bob.Received("VsslSc").Single(v => v.GetUtfString("vesselId") == id);
        Assert.Equal(id, registered.GetUtfString("vesselId"));
        Assert.Equal(vessel.transform.position.z, registered.GetFloat("z"), 3);
        Menu("Mounts", "Vessel");
        Host.Run(0.2f);
        // Toggling again destroys the vessel, so Unity's bool for it turns false, and DlVessel
        // reaches the remote.
        Assert.False(vessel);
        Assert.Equal(id, bob.Received("DlVessel").Single().GetUtfString("idvessel"));
    }

    [Fact]
    public void RaceSpellsOneAtATimeSeenByOthers()
    {
        var bob = WithBob();
        Menu("Effects", "Spells");
        // Spell entries sit under the Spells panel opened from Effects.
        Menu("Spells", "unitaryM 1");
        Host.Run(0.2f);
        Assert.NotNull(player.transform.Find("Spell_unitaryM_1(Clone)"));
        // A second race spell replaces the first: one DSp for the first spell, and Sp for both in
        // order.
        Menu("Spells", "unitaryM 2");
        Host.Run(0.2f);
        Assert.Null(player.transform.Find("Spell_unitaryM_1(Clone)"));
        Assert.NotNull(player.transform.Find("Spell_unitaryM_2(Clone)"));
        Assert.Equal(new[] { "Spell_unitaryM_1", "Spell_unitaryM_2" }, bob.Received("Sp").Select(p => p.GetUtfString("effect")));
        Assert.Equal("Spell_unitaryM_1", bob.Received("DSp").Single().GetUtfString("effect"));
        // After 3 s more, the second spell has ended by itself.
        Host.Run(3f);
        Assert.Null(player.transform.Find("Spell_unitaryM_2(Clone)"));

        bob.Send("AdTSp", "effect", "Spell_RaceJauneF_1", "destinary", "", "fugace", false);
        Host.Run(0.2f);
        Assert.NotNull(Of(bob).transform.Find("Spell_RaceJauneF_1(Clone)"));
        bob.Send("DlSp", "effect", "Spell_RaceJauneF_1");
        Host.Run(0.2f);
        Assert.Null(Of(bob).transform.Find("Spell_RaceJauneF_1(Clone)"));
    }

    [Fact]
    public void SpellsAndMountsComeBackAfterSpawnAndGoWithTheirOwner()
    {
        var bob = new Remote(server, "Bob", "garden");
        bob.Send("AdTSp", "effect", "141", "destinary", "", "fugace", false);
        bob.Send("AdTSp", "effect", "151", "destinary", "", "fugace", false);
        // Stores a pose with link 2 for the remote's shuttle, expected at (4, 1, 6) once the local
        // player spawns.
        bob.Send("SpSt", "spellCode", "151", "x", 4f, "y", 1f, "z", 6f, "w", 1f, "link", 2);
        bob.Send("AdTSp", "effect", "153", "destinary", "", "fugace", false);
        // The remote is on its unicorn when the local player arrives, so its avatar's root must be
        // 153(Clone).
        bob.Send("onSt", "onOf", 1, "spellCode", "153");
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        Spells.launch_shuttle(); // not from the menu: the temple would dismiss a mount switched on there
        Host.Run(2.5f);
        var bobs = GameObject.Find("151(Clone)");
        Assert.True(Near(bobs.transform.position, new Vector3(4f, 1f, 6f)));
        Assert.NotNull(Of(bob).transform.Find("141(Clone)"));
        Assert.Equal("153(Clone)", Of(bob).transform.root.name);
        bob.Received("OnSt");
        // At least one u command must have reached the remote after the local login.
        Assert.Contains(bob.Messages, m => m.GetUtfString("_cmd") == "u");
        var parked = GameObject.Find("151_1(Clone)").transform.position;

        // The remote leaving the scene removes its shuttle, aura and unicorn from the local view.
        bob.Join("temple");
        Host.Run(0.2f);
        Assert.False(bobs);
        Assert.False(GameObject.Find("141(Clone)"));
        Assert.False(GameObject.Find("153(Clone)"));

        // Going to the temple through the Scenes menu: the local shuttle must come along at its
        // parked position, and the remote's shuttle shows again there.
        ClickLabel("Scenes");
        ClickLabel("Temple");
        Enter("temple");
        Host.Run(0.5f);
        Assert.True(Near(GameObject.Find("151_1(Clone)").transform.position, parked));
        Assert.NotNull(GameObject.Find("151(Clone)"));
    }

    // Each level its codes (Rights, read by CheckRights): the allowed one is sent, the other not (GM has all).
    [Theory]
    [InlineData("111111", "robot", "152_1", null)]
    [InlineData("01Reg", "unicorn", "153", "robot")]
    [InlineData("001", "shuttle", "151", "ray")]
    [InlineData("123456", "unicorn", "153", "ray")]
    [InlineData("", "aura", "141", "ray")]
    public void RightsOfEachLevel(string level, string allowed, string shown, string denied)
    {
        // Account with the row's level. The female option and the avatarF_C button below select it
        // at login.
        server.AddAccount(" Rita  ", "Rita", "F", "C", level);
        Host.Click(GameObject.Find("isFemale_0"));
        var bob = WithBob("Rita", "avatarF_C");
        Assert.Equal(level, StaticSwitches.levelCode);
        // The personal spell list is the same in every row.
        Assert.Equal(new[] { "RaceJauneF 1", "RaceJauneF 2" }, Spells.get_liste_noms_spells_perso_localplayer());
        // The denied launch goes first, or the ray when the row denies nothing, then the allowed
        // one. For 111111, robot and 152_1, both launches go out, so two Sp messages are expected
        // and the last names 152, the first three characters of shown.
        typeof(DB_PersonalSpells_03).GetMethod("launch_" + (denied ?? "ray")).Invoke(Spells, null);
        typeof(DB_PersonalSpells_03).GetMethod("launch_" + allowed).Invoke(Spells, null);
        Host.Run(2.5f);
        Assert.Equal(shown.Substring(0, 3), bob.Received("Sp").Last().GetUtfString("effect"));
        // In the other rows the denied launch must send nothing, which leaves a single Sp.
        Assert.Equal(denied == null ? 2 : 1, bob.Received("Sp").Count);
        // The shown object is searched for at top level and, for effects such as the aura, under
        // the player.
        Assert.NotNull(GameObject.Find(shown + "(Clone)") ?? player.transform.Find(shown + "(Clone)")?.gameObject);
    }
}
