/*
 * Drives the interface menus of the logged-in scene by clicking buttons by their visible label,
 * then checks which panels are active, which labels each panel lists, and what a second connected
 * client receives through the server. Menu and Global find the two interface controllers by tag on
 * every access, so no reference is kept between calls. Labels reads the text of every
 * ButtonMenuController under a panel in hierarchy order, which is why whole label arrays are
 * compared in order. Click passes its labels to ClickLabel one after another, so one call can walk
 * a menu path such as Scenes then Sanctuary.
 */
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The interface menus from clicks on their drawn buttons, logged in with the example's scenes.
public class MenuTests : InWorld
{
    /// <summary>
    /// Resolved by tag each time it is read; nothing is cached, so a later scene's controller is
    /// found as well.
    /// </summary>
    static InterfaceMenuController Menu => GameObject.FindWithTag("InterfaceController").GetComponent<InterfaceMenuController>();

    static GlobalInterfaceController Global => GameObject.FindWithTag("GlobalInterfaceController").GetComponent<GlobalInterfaceController>();

    /// <summary>
    /// GetComponentsInChildren without includeInactive skips components on inactive objects, so a
    /// hidden entry drops out of the array; the exact-array asserts rely on the hierarchy order of
    /// the rest.
    /// </summary>
    static string[] Labels(GameObject panel) => panel.GetComponentsInChildren<ButtonMenuController>().Select(b => b.ButtonText.text).ToArray();

    /// <summary>
    /// Labels are clicked in the order given, so the first usually opens a submenu and the next
    /// picks an entry inside it.
    /// </summary>
    static void Click(params string[] labels) { foreach (var l in labels) ClickLabel(l); }

    /// <summary>
    /// Collects the effect field of every message with this command that the remote client got, so
    /// a test can check that a menu action reached others as an Sp or DSp message for a given
    /// effect.
    /// </summary>
    static string[] Effects(Remote r, string cmd) => r.Received(cmd).Select(o => o.GetUtfString("effect")).ToArray();

    [Fact]
    public void MainMenuFollowsRightsAndEachButtonTogglesItsPanel()
    {
        LogInToGarden();
        var m = Menu;
        // A regular account sees exactly these eight entries in this order; the admin entry
        // Centralize is absent.
        Assert.Equal(new[] { "Chat", "Options", "Scenes", "Player Anims", "Effects", "Mounts", "Home", "Quit" }, Labels(m.Panel_MenuMain));
        Click("Effects");
        Assert.True(m.Panel_MenuEffects.activeSelf);
        // Opening a second submenu closes the first, so Effects and Mounts are never open
        // together.
        Click("Mounts");
        Assert.True(m.Panel_MenuMounts.activeSelf);
        Assert.False(m.Panel_MenuEffects.activeSelf);
        // Clicking the open submenu's own button again closes it.
        Click("Mounts");
        Assert.False(m.Panel_MenuMounts.activeSelf);
    }

    [Fact]
    public void AdminSeesAdminEntries()
    {
        // The second client joins the garden first, so it is already in the room when the effect
        // is broadcast.
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var m = Menu;
        Assert.Contains("Centralize", Labels(m.Panel_MenuMain));
        Click("Effects");
        // Each effect button shows the state it switches to; after the click Ray On reads Ray Off.
        Assert.Equal(new[] { "OBE On", "Aura On", "Wings On", "Ray On", "Spells" }, Labels(m.Panel_MenuEffects));
        Click("Ray On");
        Assert.Contains("Ray Off", Labels(m.Panel_MenuEffects));
        // The broadcast comes back through the server, so it is awaited; this click must reach the
        // remote client as an Sp carrying effect 150.
        Until(() => Effects(bob, "Sp").Contains("150"));
        Click("Mounts");
        Assert.Equal(new[] { "Vessel On", "Robot On", "Shuttle On", "Unicorn On" }, Labels(m.Panel_MenuMounts));
        Click("Options");
        // Options shows three sub-panels for this account, and all three must be active at once.
        Assert.True(m.Panel_MenuOptions_spellkeys.activeSelf && m.Panel_MenuOptions_init_vessels.activeSelf && m.Panel_MenuOptions_Allphotoplayer.activeSelf);
    }

    [Fact]
    public void ChatToggleShowsPanelAndSendsPendingText()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        var m = Menu;
        Click("Chat");
        Assert.True(m.Panel_Chat.activeSelf);
        // Return enters typing mode before text goes into the message field.
        Host.Key("return");
        Host.Type(m.controler_chat.msgField.gameObject, "hello");
        // Closing the chat panel while text is pending sends it; the remote client sees a chat
        // line ending in ": hello".
        Click("Chat");
        Assert.False(m.Panel_Chat.activeSelf);
        // The condition also requires that nothing has arrived under an empty command name.
        Until(() => bob.Received("").Count == 0 && bob.Chat.Any(c => c.EndsWith(": hello")));
    }

    [Fact]
    public void CentralizeListsPlayersAndSummonsOne()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var m = Menu;
        Click("Centralize");
        // Opening Centralize turns the orbit camera off; closing it, or opening any other submenu,
        // turns it back on.
        Assert.True(m.Panel_MenuCentralize.activeSelf);
        Assert.False(m.main_camera.GetComponent<WowCamera_003>().enabled);
        // The player list is filled from the server, so the test waits until the remote client's
        // name appears.
        Until(() => Labels(m.Panel_MenuCentralize).Contains("Bob"));
        Click("Bob");
        // Clicking a name sends that player exactly one Rctr message, whose pl_s field holds the
        // summoned player's id.
        Until(() => bob.Received("Rctr").Count == 1);
        Assert.Equal(bob.Id, bob.Received("Rctr")[0].GetInt("pl_s"));
        Click("Centralize");
        Assert.False(m.Panel_MenuCentralize.activeSelf);
        Assert.True(m.main_camera.GetComponent<WowCamera_003>().enabled);
        // another sub-menu closes the open Centralize panel and gives the camera back
        Click("Centralize", "Effects");
        Assert.False(m.Panel_MenuCentralize.activeSelf);
        Assert.True(m.main_camera.GetComponent<WowCamera_003>().enabled);
    }

    [Fact]
    public void ScenesListOtherScenesAndLoftsAndLoadOne()
    {
        LogInToGarden();
        var m = Menu;
        Click("Scenes");
        // The garden itself is not offered; Lofts opens a nested list in the same panel.
        Assert.Equal(new[] { "Temple", "Sanctuary", "Island", "Lofts" }, Labels(m.Panel_MenuSceneTeleport));
        Click("Lofts");
        Assert.Equal(new[] { "Blue Loft" }, Labels(m.Panel_MenuSceneTeleport));
        Click("Blue Loft");
        // After the load the local player must be in the loft's room on the server.
        Enter("loft_blue");
        Assert.Equal("loft_blue", RoomOf("Alice"));
    }

    [Fact]
    public void PasswordSceneAsksItsPassword()
    {
        LogInToGarden();
        var m = Menu;
        var access = m.Panel_AccessScene.GetComponent<AccessSceneController>();
        // Sanctuary needs a password, so instead of loading it opens the access panel titled with
        // the scene's name.
        Click("Scenes", "Sanctuary");
        Assert.True(m.Panel_AccessScene.activeSelf);
        Assert.Equal("Sanctuary", access.titre_scene.text);
        Click("Cancel");
        Assert.False(m.Panel_AccessScene.activeSelf);
        Click("Scenes", "Sanctuary");
        Host.Type(access.champ_mot_de_passe.gameObject, "rose");
        // A wrong password only shows a message; a second later the player is still in the garden
        // room.
        Click("Ok");
        Assert.Equal("Wrong password", access.message.text);
        Host.Run(1f);
        Assert.Equal("garden", RoomOf("Alice"));
        // The panel stays open after the failure, so the right password can be typed at once;
        // success loads the scene and closes the panel.
        Host.Type(access.champ_mot_de_passe.gameObject, "lotus");
        Click("Ok");
        Enter("sanctuary");
        Assert.False(m.Panel_AccessScene.activeSelf);
    }

    [Fact]
    public void PlayerAnimsListFollowsGenderAndMount()
    {
        // The gender toggle is clicked before logging in, because the anims list follows the
        // gender chosen at login.
        Host.Click(GameObject.Find("isFemale_0"));
        LogInToGarden("Alice", "avatarF_B");
        var m = Menu;
        Click("Player Anims");
        Assert.Equal("Player Anims", m.MenuAnims_title.text);
        Assert.Equal(new[] { "Dance", "Blow Kiss", "Head No", "Head Yes", "Idle Question", "Kneel", "Wave", "Lotus Medit", "Turn", "Circle" }, Labels(m.Panel_MenuAnims));
        Click("Dance");
        // Dance swaps the panel's list for the dance sub-list, which starts with Sexy for this
        // avatar.
        Assert.Equal("Sexy", Labels(m.Panel_MenuAnims)[0]);
        // Clicking the same entry again closes the anims panel before the seat is changed.
        Click("Player Anims");
        // seated on the unicorn, as its seat script tells the interface
        StaticSwitches.LinkedToUnicorn = true;
        // The static flag is set before MAJ_Seat_Unicorn is called, and a frame runs before the
        // main menu is read.
        GameObject.FindWithTag("GlobalInterfaceController").GetComponent<GlobalInterfaceController>().MAJ_Seat_Unicorn();
        Host.Frame();
        Assert.Contains("Unicorn Anims", Labels(m.Panel_MenuMain));
        Click("Unicorn Anims");
        Assert.Equal("Unicorn Anims", m.MenuAnims_title.text);
        Assert.Equal(new[] { "Rear Up", "Rear Up 2", "Reverence", "Reverence 2" }, Labels(m.Panel_MenuAnims));
    }

    [Fact]
    public void EffectsSwitchOnAndOffAndOneSpellAtATime()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        var m = Menu;
        // Wings start off; once on, the label flips and the remote client gets effect 142 in an
        // Sp, and turning them off sends the same code in a DSp.
        Click("Effects", "Wings On");
        Assert.Contains("Wings Off", Labels(m.Panel_MenuEffects));
        Until(() => Effects(bob, "Sp").Contains("142"));
        Click("Wings Off");
        Until(() => Effects(bob, "DSp").Contains("142"));
        Click("Aura On");
        Until(() => Effects(bob, "Sp").Contains("141"));
        Click("Spells");
        // Spells replaces the effect list with this avatar's two spell toggles.
        Assert.Equal(new[] { "RaceBlancheM 1 On", "RaceBlancheM 2 On" }, Labels(m.Panel_MenuEffects));
        Click("RaceBlancheM 1 On");
        Until(() => Effects(bob, "Sp").Contains("Spell_RaceBlancheM_1"));
        // Switching on the second spell sets the first back to On, so only one spell is active at
        // a time.
        Click("RaceBlancheM 2 On");
        Assert.Equal(new[] { "RaceBlancheM 1 On", "RaceBlancheM 2 Off" }, Labels(m.Panel_MenuEffects));
        Until(() => Effects(bob, "Sp").Contains("Spell_RaceBlancheM_2"));
    }

    [Fact]
    public void MountsSwitchOnAndSeatButtonTakesPlayerOff()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var m = Menu;
        Click("Mounts", "Vessel On");
        // A vessel is announced with its own AdVessel command, while the shuttle goes out as an Sp
        // effect message.
        Until(() => bob.Received("AdVessel").Count == 1);
        Click("Shuttle On");
        Until(() => Effects(bob, "Sp").Contains("151"));
        // Both summoned mounts now read Off; Robot and Unicorn are untouched.
        Assert.Equal(new[] { "Vessel Off", "Robot On", "Shuttle Off", "Unicorn On" }, Labels(m.Panel_MenuMounts));
        // seated on the shuttle, as its seat script tells the interface
        GameObject.FindWithTag("GlobalInterfaceController").GetComponent<GlobalInterfaceController>().MAJ_Seat_Shuttle();
        Host.Frame();
        // While seated, the main menu swaps Player Anims for Seat Off, and clicking Seat Off swaps
        // them back.
        Assert.Contains("Seat Off", Labels(m.Panel_MenuMain));
        Assert.DoesNotContain("Player Anims", Labels(m.Panel_MenuMain));
        Click("Seat Off");
        Assert.DoesNotContain("Seat Off", Labels(m.Panel_MenuMain));
        Assert.Contains("Player Anims", Labels(m.Panel_MenuMain));
    }

    [Fact]
    public void HomeTakesPlayerHomeAndQuitAsksFirst()
    {
        LogInToGarden();
        var m = Menu;
        Click("Home");
        // Home plays a fade first, so 1.2 seconds pass before the player must be within 0.5 of the
        // home arrival point.
        Host.Run(1.2f);
        Assert.True(Near(GameObject.Find("ArriveeHomeLamda").transform.position, player.transform.position, 0.5f));
        Click("Quit");
        // Quit only asks; Cancel closes the prompt, and the host log shows no Application.Quit
        // until Confirm is clicked.
        Assert.True(m.Panel_Confirm.activeSelf);
        Assert.Equal(new[] { "Cancel", "Confirm" }, Labels(m.Panel_Confirm));
        Click("Cancel");
        Assert.False(m.Panel_Confirm.activeSelf);
        Assert.DoesNotContain("Application.Quit", Host.Log);
        Click("Quit", "Confirm");
        Assert.Contains("Application.Quit", Host.Log);
    }

    [Fact]
    public void OptionsTimeProfilePicturesAndAdminLists()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var m = Menu;
        Click("Options");
        // Time swaps the skybox material, so the reference taken before the click must differ
        // afterward.
        var sky = RenderSettings.skybox;
        Click("Time");
        Assert.NotEqual(sky, RenderSettings.skybox);
        Click("Profile");
        Assert.True(m.Panel_profile.activeSelf);
        // The photo toggle has no menu label, so its object is clicked directly.
        Host.Click(m.Panel_MenuOptions_photoplayer_toogle.gameObject);
        Assert.True(m.Panel_photoplayer.activeSelf);
        Click("Players Profiles");
        // With only the remote client present the title counts 1 player, and the single profile
        // entry names that client.
        Until(() => m.Titre_Panel_Allphotoplayer.text.EndsWith("( 1 players in the scene)"));
        Assert.Equal("Bob", m.Panel_List_Allphotoplayer.GetComponentsInChildren<Text>().Single(t => t.name == "PlayerName" && t.transform.parent.CompareTag("ProfilePlayer")).text);
        // The mode toggle switches the count from the scene to the whole game.
        Host.Click(m.Panel_List_Allphotoplayer_toogle_modegame.gameObject);
        Until(() => m.Titre_Panel_Allphotoplayer.text.EndsWith("( 1 players in the game)"));
        // Spell keys flips a static flag: the first click clears it and its label reads On, and
        // the second sets it again.
        Host.Click(GameObject.Find("Spell keys"));
        Assert.False(DB_MA_FugaceItems_02.spells__actifs);
        Assert.Equal("On", m.TXT_Button_MenuOptions_spellkeys.GetComponent<Text>().text);
        Host.Click(GameObject.Find("Spell keys"));
        Assert.True(DB_MA_FugaceItems_02.spells__actifs);
        Click("Vessels");
        Assert.True(m.Panel_List_vessels.activeSelf);
        // Closing Options also hides the vessels list opened inside it.
        Click("Options");
        Assert.False(m.Panel_MenuOptions.activeSelf);
        Assert.False(m.Panel_List_vessels.activeSelf);
    }

    [Fact]
    public void SceneOptionsHideWhatTheSceneForbidsAndSwitchItOff()
    {
        var bob = new Remote(server, "Bob", "garden");
        LogInToGarden();
        var m = Menu;
        // Wings are switched on before going to the temple, so the scene's rules have something to
        // switch off.
        Click("Effects", "Wings On");
        Click("AI Message");
        Assert.True(m.Panel_IAMessage.activeSelf);
        // Opening Scenes closes the AI message panel like any other submenu.
        Click("Scenes");
        Assert.False(m.Panel_IAMessage.activeSelf);
        Click("Temple");
        Enter("temple");
        // Entering the temple switches the wings off, which the remote client sees as a DSp for
        // the same effect.
        Until(() => Effects(bob, "DSp").Contains("142"));
        // The temple also hides Mounts and leaves only OBE, Aura and Spells in the effects list.
        Assert.DoesNotContain("Mounts", Labels(m.Panel_MenuMain));
        Click("Effects");
        Assert.Equal(new[] { "OBE On", "Aura On", "Spells" }, Labels(m.Panel_MenuEffects));
    }

    [Fact]
    public void SeatsWhereTheSceneHasNoAnimsMenu()
    {
        LogIn();
        // The scene option is changed after LogIn but before entering the garden, so the menu is
        // built with the anims entry off.
        GameObject.Find("NetworkController").GetComponent<MultiSceneControler>().get_options_scene_UNITY("garden").Menu_Anims_actif = false;
        Enter("garden");
        var m = Menu;
        Assert.DoesNotContain("Player Anims", Labels(m.Panel_MenuMain));
        Click("Mounts", "Shuttle On", "Unicorn On");
        // 2.5 seconds let both mounts appear before their seats are clicked.
        Host.Run(2.5f);
        Host.Click(GameObject.FindWithTag("myShuttle").transform.Find("PilotSeat").gameObject);
        Assert.Contains("Seat Off", Labels(m.Panel_MenuMain));
        Click("Seat Off");
        Assert.DoesNotContain("Seat Off", Labels(m.Panel_MenuMain));
        Host.Click(GameObject.FindWithTag("myUnicorn").transform.Find("Body").gameObject);
        Assert.True(StaticSwitches.LinkedToUnicorn);
        Assert.Contains("Seat Off", Labels(m.Panel_MenuMain));
        // Sitting and getting off in a scene without an anims menu must log no exception.
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void AnimsGoToTheAvatarOrTheRobotOrTheUnicorn()
    {
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var avatar = player.GetComponentInChildren<AvatarAnimController>().GetComponent<Animator>();
        Click("Player Anims", "Wave");
        // Wave sets NoPAnim to 7 on the avatar's Animator, and Rumba in the dance list sets
        // NoDanse to 4.
        Assert.Equal(7f, avatar.GetFloat("NoPAnim"));
        Click("Dance", "Rumba");
        Assert.Equal(4f, avatar.GetFloat("NoDanse"));
        // the player rides the robot, then the unicorn, as their seat scripts make it
        var robot = new GameObject("Robot", typeof(Animation), typeof(RobotAnimController)) { tag = "myRobot" };
        // The robot's mover is added but disabled, so the object only serves the menu's animation
        // calls.
        robot.AddComponent<MAv_UniversalMove_01>().enabled = false;
        player.transform.SetParent(robot.transform);
        StaticSwitches.LinkedToRobot = true;
        Global.MAJ_Seat_Robot();
        // The label is clicked twice before Cercle, and the robot's legacy Animation must then be
        // playing cercle.
        Click("Robot Anims", "Robot Anims", "Cercle");
        Assert.True(robot.GetComponent<Animation>().IsPlaying("cercle"));
        var unicorn = new GameObject("Unicorn", typeof(Animator), typeof(UnicornAnimController)) { tag = "myUnicorn" };
        player.transform.SetParent(unicorn.transform);
        // The robot flag is cleared before the unicorn flag is set, so only the unicorn seat is in
        // effect.
        StaticSwitches.LinkedToRobot = false;
        StaticSwitches.LinkedToUnicorn = true;
        Global.MAJ_Seat_Unicorn();
        Click("Unicorn Anims", "Unicorn Anims", "Reverence");
        // Reverence sets NoUAnim to 3 on the unicorn's Animator.
        Assert.Equal(3f, unicorn.GetComponent<Animator>().GetFloat("NoUAnim"));
    }

    [Fact]
    public void AndroidMenuOpensItsListsAndCloses()
    {
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        // the device shows the Android panel
        Global.Panel_interface_PC_WebGL.SetActive(false);
        Global.Panel_interface_Android.SetActive(true);
        // A frame lets the interface react to the panel swap before its objects are read.
        Host.Frame();
        var a = Global.contr_Android;
        var camera = a.main_camera.GetComponent<WowCamera_003>();
        // Same as Labels, for the Android button type under the Android menu panel.
        string[] labels() => a.PanelMenu.GetComponentsInChildren<ButtonMenuController_Android>().Select(b => b.ButtonText.text).ToArray();
        Assert.True(a.PanelJoystick.activeSelf);
        // Hiding the joystick also disables the on-screen key manager.
        Host.Click(a.bt_joystick);
        Assert.False(a.PanelJoystick.activeSelf);
        Assert.False(Global.GetComponent<InputInterfaceManager>().enabled);
        // Opening the menu activates the panel, sets the animator's menuOpen flag and turns the
        // orbit camera off.
        Host.Click(a.bt_main_menu);
        Assert.True(a.PanelMenu.activeSelf && a.MenuPanelAnim.GetBool("menuOpen"));
        Assert.False(camera.enabled);
        // Here Time sits at top level, Centralize comes second and the last entry reads Quit Game.
        Assert.Equal(new[] { "Time", "Centralize", "Scenes", "Player Anims", "Effects", "Mounts", "Home", "Quit Game" }, labels());
        var sky = RenderSettings.skybox;
        Click("Time");
        Assert.NotEqual(sky, RenderSettings.skybox);
        Click("Effects");
        // Android submenus end with a Main Menu button, and turning the device to landscape keeps
        // the open submenu and its labels.
        Assert.Equal(new[] { "OBE On", "Aura On", "Wings On", "Ray On", "Spells", "Main Menu" }, labels());
        Host.Turn(DeviceOrientation.LandscapeLeft);
        Assert.Equal(new[] { "OBE On", "Aura On", "Wings On", "Ray On", "Spells", "Main Menu" }, labels());
        Click("Main Menu", "Quit Game");
        Assert.Equal(new[] { "Cancel", "Confirm" }, labels());
        Click("Cancel");
        // Cancel on the quit prompt closes the whole menu and gives the camera back.
        Assert.False(a.PanelMenu.activeSelf || a.MenuPanelAnim.GetBool("menuOpen"));
        Assert.True(camera.enabled);
    }
}
