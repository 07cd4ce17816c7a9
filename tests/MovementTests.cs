/*
 * Drives the local player with held keys, mouse drags, wheel steps and on-screen key events, then
 * checks position, rotation, animator parameters, mover flags and the tr messages a second client
 * receives. Mov, AvAnim, Animator and Pos are read from the player on each access, so they show
 * the state after the last simulated frame. HoldFor presses a key, runs the given simulated time,
 * releases it and runs one more frame so the release is seen before the asserts. Zone tests build
 * their colliders and target points inside Host.Build with Thing and Spot, then walk the player
 * into them; Ride summons an admin mount from the menu and clicks its seat.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Moving, looking and the world's zones, from the keys, the mouse and the zones the player enters.
public class MovementTests : InWorld
{
    MAv_UniversalMove_01 Mov => player.GetComponent<MAv_UniversalMove_01>();
    AvatarAnimController AvAnim => player.GetComponentInChildren<AvatarAnimController>();
    Animator Animator => AvAnim.GetComponent<Animator>();
    Vector3 Pos => player.transform.position;

    /// <summary>
    /// With zero seconds it only releases a key that was pressed earlier, as the gear and robot
    /// tests do.
    /// </summary>
    static void HoldFor(string key, float seconds) { Host.Hold(key, true); Host.Run(seconds); Host.Hold(key, false); Host.Frame(); }

    [Fact]
    public void Keys_WalkTurnTakeOffHoverDescendLandAndSit()
    {
        LogInToGarden();
        var start = Pos;
        Assert.True(Mov.grounded);
        HoldFor("w", 1f);
        // One second of walk gear covers 4 units along +z.
        Assert.True(Near(Pos, start + new Vector3(0f, 0f, 4f), 0.1f));
        // After the release the recorded movement code is 2, the same code sent while standing in
        // the sender test.
        Assert.Equal(2, AvAnim.get_no_current_anim_mvnt());
        HoldFor("right", 0.5f);
        // Half a second on the right arrow turns the body to 35 degrees of yaw, 70 degrees a
        // second.
        Assert.Equal(35f, player.transform.eulerAngles.y, 0);
        HoldFor("space", 1f);
        // Space lifts off: the mover leaves the ground, sets gravity to 0 and clears the
        // animator's Grounded flag.
        Assert.False(Mov.grounded);
        Assert.Equal(0f, Mov.gravity);
        Assert.False(Animator.GetBool("Grounded"));
        float y = Pos.y;
        Assert.True(y > start.y + 6f);
        Host.Run(1f);
        // With gravity at 0 the height holds, to two decimals, through another second of hovering.
        Assert.Equal(y, Pos.y, 2);
        HoldFor("x", 2f);
        // Holding x descends to the start height and restores gravity 10 and Grounded.
        Assert.Equal(start.y, Pos.y, 2);
        Assert.True(Mov.grounded);
        Assert.Equal(10f, Mov.gravity);
        Assert.True(Animator.GetBool("Grounded"));
        // A single x press on the ground sits the avatar: Lotus is set and the movement code
        // becomes 8.
        Host.Key("x");
        Host.Frame();
        Assert.True(Animator.GetBool("Lotus"));
        Assert.Equal(8, AvAnim.get_no_current_anim_mvnt());
        // Any movement key gets the avatar up from the lotus.
        HoldFor("up", 0.2f);
        Assert.False(Animator.GetBool("Lotus"));
    }

    [Fact]
    public void OnScreenKeys_SpaceClimbs_XDescendsAndSits()
    {
        LogInToGarden();
        var keys = GameObject.FindWithTag("GlobalInterfaceController").GetComponent<InputInterfaceManager>();
        var start = Pos;
        // The on-screen buttons press and release keys by name through the input manager and give
        // the same climb, descent and sitting as the keyboard.
        keys.PressEventKey("space");
        Host.Run(1f);
        keys.ReleaseEventKey("space");
        Assert.True(Pos.y > start.y + 6f);
        keys.PressEventKey("x");
        Host.Run(2f);
        Assert.True(Mov.grounded);
        Assert.True(Animator.GetBool("Lotus"));
        keys.ReleaseEventKey("x");
    }

    [Fact]
    public void MouseButtons_RightTurnsBodyToCamera_BothRunForward()
    {
        LogInToGarden();
        var cam = Camera.main.transform;
        Host.Hold("mouse1", true);
        // With the right button held, a horizontal drag of 225 turns the camera to 90 degrees of
        // yaw.
        Host.Drag(1, 225f, 0f);
        float camYaw = cam.eulerAngles.y;
        Assert.Equal(90f, camYaw, 0);
        Host.Run(3f);
        // Over three seconds the body turns to the camera's yaw.
        Assert.Equal(camYaw, player.transform.eulerAngles.y, 0);
        var start = Pos;
        // Both buttons together run forward along the camera's direction, here +x, while z stays
        // put.
        Host.Hold("mouse0", true);
        Host.Run(1f);
        Host.Hold("mouse0", false);
        Host.Hold("mouse1", false);
        Host.Frame();
        Assert.True(Pos.x > start.x + 3.5f);
        Assert.Equal(start.z, Pos.z, 0);
    }

    [Fact]
    public void ChatMode_StopsTheKeys()
    {
        LogInToGarden();
        ClickLabel("Chat");
        Host.Key("return");
        // Return puts the mover in typing mode, flagged by enterKey; neither w nor space moves the
        // player until a second Return.
        Assert.True(Mov.enterKey);
        var start = Pos;
        HoldFor("w", 0.5f);
        HoldFor("space", 0.5f);
        Assert.True(Near(Pos, start));
        Host.Key("return");
        HoldFor("w", 0.5f);
        Assert.True(Pos.z > start.z + 1.5f);
    }

    [Fact]
    public void Gears_F2DoublesTheSpeed_F1GoesBack()
    {
        LogInToGarden();
        var start = Pos;
        Host.Key("f2");
        // F2 leaves walk gear and clears the static walking flag; after a second of w the Speed
        // parameter is 0.4.
        Assert.False(StaticSwitches.walking);
        Host.Hold("w", true);
        Host.Run(1f);
        Assert.Equal(0.4f, Animator.GetFloat("Speed"), 3);
        HoldFor("w", 0f);
        // F2 covers 8 units in that second, and after F1 another second adds 4, giving 12 in
        // total.
        Assert.Equal(start.z + 8f, Pos.z, 0);
        Host.Key("f1");
        Assert.True(StaticSwitches.walking);
        HoldFor("w", 1f);
        Assert.Equal(start.z + 12f, Pos.z, 0);
    }

    [Fact]
    public void Camera_DragOrbits_GoesBackBehind_WheelZooms_FullZoomHidesAvatar()
    {
        LogInToGarden();
        var wow = Camera.main.GetComponent<WowCamera_003>();
        var cam = Camera.main.transform;
        Host.Drag(0, 100f, 0f);
        // A left-button drag of 100 orbits the camera to between 35 and 40 degrees; left alone for
        // three seconds it swings back behind the player.
        Assert.InRange(cam.eulerAngles.y, 35f, 40f);
        Host.Run(3f);
        Assert.Equal(0f, Mathf.DeltaAngle(cam.eulerAngles.y, 0f), 0);
        Assert.Equal(9f, wow.get_zoom_value(), 2);
        Host.Wheel(-1f);
        // Zoom starts at 9, and one wheel step back multiplies it by 1.08 to 9.72, which is also
        // the camera's distance from the point targetHeight above the player.
        Assert.Equal(9f * 1.08f, wow.get_zoom_value(), 2);
        Assert.Equal(9f * 1.08f, Vector3.Distance(cam.position, player.transform.position + Vector3.up * wow.targetHeight), 1);
        Input.mousePosition = new Vector3(-5f, 300f, 0f); // the pointer left the window; the keys still walk
        HoldFor("w", 1f);
        Assert.Equal(9f * 1.08f, Vector3.Distance(cam.position, player.transform.position + Vector3.up * wow.targetHeight), 1);
        var avatar = AvAnim.gameObject;
        var animator = Animator;
        Host.Key("x");
        Assert.True(animator.GetBool("Lotus"));
        // Wheel steps forward until the zoom reaches minDistance, at most 40 of them; at full zoom
        // the avatar object is hidden.
        for (int i = 0; i < 40 && wow.get_zoom_value() > wow.minDistance; i++) Host.Wheel(1f);
        Host.Frame();
        Assert.False(avatar.activeSelf);
        // Lotus is cleared while the avatar is hidden, yet it is set again after zooming out, so
        // the sitting state outlives the avatar's deactivation.
        animator.SetBool("Lotus", false);
        Host.Wheel(-1f);
        Host.Frame();
        Assert.True(avatar.activeSelf);
        Assert.True(animator.GetBool("Lotus"));
    }

    [Fact]
    public void Walking_RecordsTheMovementCode_TheSenderSendsIt()
    {
        LogInToGarden();
        var bob = new Remote(server, "Bob", "garden");
        Host.Hold("w", true);
        Host.Run(0.5f);
        // While walking, Speed is 0.1 and code 3 is both recorded and sent to the other client in
        // the An field of tr; after stopping, 2 is sent with the player's current z.
        Assert.Equal(0.1f, Animator.GetFloat("Speed"));
        Assert.Equal(3, AvAnim.get_no_current_anim_mvnt());
        Assert.Equal(3, bob.Received("tr").Last().GetInt("An"));
        Host.Hold("w", false);
        Host.Run(0.5f);
        Assert.Equal(2, bob.Received("tr").Last().GetInt("An"));
        Assert.Equal(Pos.z, bob.Received("tr").Last().GetFloat("z"), 2);
    }

    [Theory]
    [InlineData("Alice", "avatarM_B", "ArriveeHomeLamda")]
    [InlineData("CYNOREL", "avatarCynorel_A", "ArriveeGM")]
    public void Home_FadesThenGoesToTheLevelsArrival_PoseSent(string name, string button, string arrival)
    {
        LogInToGarden(name, button);
        var bob = new Remote(server, "Bob", "garden");
        HoldFor("w", 0.5f);
        ClickLabel("Home");
        // Home starts the camera fade; 0.9 seconds in the player has not moved, and by 1.1 seconds
        // it stands at the arrival, whose z is also sent in tr.
        Assert.True(Camera.main.GetComponent<Animation>().IsPlaying("CameraFade"));
        Host.Run(0.9f);
        Assert.False(Near(Pos, GameObject.Find(arrival).transform.position));
        Host.Run(0.2f);
        Assert.True(Near(Pos, GameObject.Find(arrival).transform.position));
        Assert.Equal(Pos.z, bob.Received("tr").Last().GetFloat("z"), 2);
    }

    [Fact]
    public void TeleportZone_WalkIn_FadeThenAroundTheArrival_PoseSent()
    {
        LogInToGarden();
        var bob = new Remote(server, "Bob", "garden");
        var zone = GameObject.Find("Teleport_zone").transform.position;
        // The player starts 4 units to +x of the zone, level with it.
        player.transform.position = new Vector3(zone.x + 4f, Pos.y, zone.z);
        // 128 times 0.02 halved is 1.28 seconds of turning left; at 70 degrees a second that is
        // about 90 degrees, facing the zone.
        HoldFor("left", 128 * 0.02f / 2f);
        Host.Hold("w", true);
        Until(() => Camera.main.GetComponent<Animation>().IsPlaying("CameraFade"));
        Host.Hold("w", false);
        Host.Run(1.1f);
        var d = Pos - GameObject.Find("Teleport_arrival").transform.position;
        // After the fade the player lands up to 3 units to +x and +z of the arrival rather than on
        // it, and the new x is sent in tr.
        Assert.InRange(d.x, 0f, 3f);
        Assert.InRange(d.z, 0f, 3f);
        Assert.Equal(Pos.x, bob.Received("tr").Last().GetFloat("x"), 2);
    }

    [Fact]
    public void SoundZone_FeetOnTheGroundPlane_PlayTheFootstep()
    {
        LogInToGarden();
        var zone = GameObject.Find("SoundZone").transform.position;
        // The player starts 3 units short of the zone along z, so the footstep source is silent
        // until the walk.
        player.transform.position = new Vector3(zone.x, Pos.y, zone.z - 3f);
        Host.Frame();
        var feet = player.transform.Find("Feet").GetComponent<AudioSource>();
        Assert.False(feet.isPlaying);
        HoldFor("w", 0.5f);
        Assert.True(feet.isPlaying);
        Assert.Contains("I play Foot-Sound", Host.Log);
    }

    // An object with a collider at x, z beside the start (a trigger unless solid).
    GameObject Thing(string name, float x, float z, bool trigger = true, float size = 2f)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, Pos.y + 1f, z);
        var c = g.AddComponent<BoxCollider>();
        c.size = Vector3.one * size;
        c.isTrigger = trigger;
        return g;
    }

    /// <summary>
    /// Points are placed at height 1, which is why arrivals are compared with y 1.
    /// </summary>
    static GameObject Spot(string name, float x, float z) { return Part001Tests.Go(name, x, 1f, z); }

    bool Fading => Camera.main.GetComponent<Animation>().IsPlaying("CameraFade");

    [Fact]
    public void TempleTeleport_PlayerEntering_FadeThenDestination_PassengerOnlyFades()
    {
        LogInToGarden();
        GameObject zone = null, dest = null;
        // The zone is 3 units ahead, so half a second of walking enters it.
        Host.Build(() => { dest = Spot("dest", 30f, 30f); zone = Thing("temple", Pos.x, Pos.z + 3f); zone.AddComponent<TeleportAllianceTemple>().destination = dest.transform; });
        HoldFor("w", 0.5f);
        Assert.True(Fading);
        Host.Run(1.1f);
        Assert.True(Near(Pos, dest.transform.position));
        // Tagged as passenger, the player only gets the fade: the running fade is stopped first so
        // a new one can be seen, and the player stays more than 1 unit from the destination.
        player.tag = "passenger";
        Camera.main.GetComponent<Animation>().Stop();
        zone.transform.position = Pos + Vector3.forward * 3f;
        HoldFor("w", 0.5f);
        Assert.True(Fading);
        Host.Run(1.1f);
        Assert.False(Near(Pos, dest.transform.position, 1f));
    }

    [Fact]
    public void MouseTeleport_ByClickOrZone_MovesThePlayer_PassengersGetTheFade()
    {
        LogInToGarden();
        GameObject stone = null, zone = null, dest = null;
        Host.Build(() =>
        {
            dest = Spot("dest", 30f, 30f);
            // The stone is solid and teleports on click; the zone is a trigger 3 units beyond the
            // first destination and sends the player to 0, 1, 20.
            stone = Thing("stone", Pos.x, Pos.z + 6f, false);
            var t = stone.AddComponent<OnMouseTeleport>(); t.EnterWithMouse = true; t.destination = dest.transform;
            zone = Thing("zone", 30f, 33f);
            zone.AddComponent<OnMouseTeleport>().destination = Spot("back", 0f, 20f).transform;
        });
        Host.Click(stone);
        Assert.True(Fading);
        Host.Run(1.1f);
        Assert.True(Near(Pos, dest.transform.position));
        HoldFor("w", 0.5f);
        Host.Run(1.1f);
        Assert.True(Near(Pos, new Vector3(0f, 1f, 20f)));
        // A passenger object elsewhere in the scene still triggers the fade when the stone is
        // clicked.
        var passenger = Spot("passenger", 0f, 0f);
        passenger.tag = "passenger";
        Camera.main.GetComponent<Animation>().Stop();
        Host.Click(stone);
        Host.Run(1.1f);
        Assert.True(Fading);
    }

    [Fact]
    public void UrlZonesAndClicks_OpenTheirAddress_AfterTheFadeWhenTheyTeleport()
    {
        LogInToGarden();
        GameObject link = null, door = null;
        Host.Build(() =>
        {
            // link and door answer clicks, urlZone and doorZone answer walking in; only the door
            // zone has a destination, so it also teleports.
            link = Thing("link", Pos.x + 3f, Pos.z + 6f, false);
            var u = link.AddComponent<OnMouseURL>(); u.EnterWithMouse = true; u.URL_ToOpen = "http://a.example";
            Thing("urlZone", Pos.x, Pos.z + 3f).AddComponent<OnMouseURL>().URL_ToOpen = "http://b.example";
            door = Thing("door", Pos.x - 3f, Pos.z + 6f, false);
            var o = door.AddComponent<OpenURL_ByMouseOrTrigger>(); o.EnterWithMouse = true; o.URL_ToOpen = "http://c.example";
            var z = Thing("doorZone", Pos.x, Pos.z + 8f).AddComponent<OpenURL_ByMouseOrTrigger>();
            z.URL_ToOpen = "http://d.example"; z.destination = Spot("far", 30f, 30f).transform;
        });
        Host.Click(link);
        Assert.Contains("OpenURL http://a.example", Host.Log);
        HoldFor("w", 0.5f);
        Assert.Contains("OpenURL http://b.example", Host.Log);
        // The door's address is logged only after the 1.1 seconds run, while the link's appeared
        // at once.
        Host.Click(door);
        Assert.DoesNotContain("OpenURL http://c.example", Host.Log);
        Host.Run(1.1f);
        Assert.Contains("OpenURL http://c.example", Host.Log);
        Host.Hold("w", true);
        Until(() => Fading);
        Host.Hold("w", false);
        Host.Run(1.1f);
        // The door zone opens its address after its fade and leaves the player at its destination
        // 30, 1, 30.
        Assert.Contains("OpenURL http://d.example", Host.Log);
        Assert.True(Near(Pos, new Vector3(30f, 1f, 30f)));
    }

    [Fact]
    public void Base_CarriesThePlayerWhileInside()
    {
        LogInToGarden();
        GameObject disk = null;
        // A trigger disk 3 units wide, 3 ahead, with a 0.5 upward offset for whoever stands on it.
        Host.Build(() => { disk = Thing("disk", Pos.x, Pos.z + 3f, true, 3f); disk.AddComponent<AttachPlayersOnBase>().onDiskPositionOffset = Vector3.up * 0.5f; });
        HoldFor("w", 0.3f);
        // Inside, the player is parented to the disk, so moving the disk sideways carries the
        // player without changing its height.
        Assert.Same(disk.transform, player.transform.parent);
        float y = Pos.y;
        disk.transform.position += new Vector3(2f, 0f, 0f);
        Assert.Equal(y, Pos.y, 2);
        // Two more seconds of walking leave the disk and unparent the player.
        HoldFor("w", 2f);
        Assert.Null(player.transform.parent);
    }

    [Fact]
    public void AttachTrigger_ShowsLockToThePilot_LocksTheElementToTheVessel()
    {
        LogInToGarden();
        GameObject vessel = null, cargo = null; AttachTrigger dock = null;
        Host.Build(() =>
        {
            vessel = new GameObject("Ship_01") { tag = "VesselInTranslation" };
            // A vessel tagged VesselInTranslation is placed under the player before the dock is
            // reached.
            vessel.transform.SetParent(player.transform, false);
            cargo = Spot("cargo", 0f, 10f);
            dock = Thing("dock", Pos.x, Pos.z + 3f).AddComponent<AttachTrigger>();
            dock.elementToAttach = cargo.transform;
        });
        Host.Frame();
        // The dock is not ready until the player walks into it.
        Assert.False(dock.okForAttach);
        HoldFor("w", 0.5f);
        Assert.True(dock.okForAttach);
        // The immediate-mode LOCK button parents the cargo to the vessel; UN\nLOCK, a label with a
        // line break, unparents it.
        Host.GuiClick("LOCK");
        Host.Frame();
        Assert.Same(vessel.transform, cargo.transform.parent);
        Host.GuiClick("UN\nLOCK");
        Assert.Null(cargo.transform.parent);
    }

    [Fact]
    public void Transport_CarriesThePlayerAlongItsWaypoints_CameraZoomedOut_ThenGivesControlBack()
    {
        LogInToGarden();
        var wow = Camera.main.GetComponent<WowCamera_003>();
        GameObject end = null;
        Host.Build(() =>
        {
            // The conveyor sits 3 units ahead; its waypoints lead 13 units ahead, then 10 units to
            // +x.
            var t = Thing("conveyor", Pos.x, Pos.z + 3f).AddComponent<TransportTrigger>();
            end = Spot("wp2", Pos.x + 10f, Pos.z + 13f);
            t.Liste_waypoints = new[] { Spot("wp1", Pos.x, Pos.z + 13f), end };
            t.zoom_max_during_transport = true;
        });
        HoldFor("w", 0.5f);
        // The mover is disabled for the whole ride and enabled again only at its end.
        Assert.False(Mov.enabled);
        Host.Build(() => Thing("ball", 0f, 0f, false).AddComponent<Rigidbody>().transform.position = GameObject.Find("conveyor").transform.position); // another body enters the conveyor during the ride
        Host.Run(0.3f);
        // 0.3 seconds later the player is already past z 6.
        Assert.True(Pos.z > 6f);
        Until(() => Mov.enabled);
        Assert.True(Near(Pos, end.transform.position, 0.3f));
        // At the end the zoom value is below 9; two seconds later it settles between 9 and 9.72,
        // and walking works again.
        Assert.True(wow.get_zoom_value() < 9f);
        Host.Run(2f);
        Assert.InRange(wow.get_zoom_value(), 9f, 9f * 1.08f);
        HoldFor("w", 0.5f);
        Assert.True(Pos.z > end.transform.position.z + 1f);
    }

    [Fact]
    public void Emotes_CrossFadeTheirClip_OnAChairTheAvatarSits()
    {
        LogInToGarden();
        GameObject sitter = null, dancer = null; Button wave = null;
        Host.Build(() =>
        {
            // The sitter sits under a child of a chair-tagged object; the dancer's Wave is wired
            // to a UI button.
            var chair = new GameObject("chair") { tag = "chair" };
            var seat = new GameObject("seat");
            seat.transform.SetParent(chair.transform, false);
            sitter = new GameObject("sitter", typeof(Animation), typeof(SimpleMove06_Anims), typeof(AmISit));
            sitter.transform.SetParent(seat.transform, false);
            dancer = new GameObject("dancer", typeof(Animation));
            wave = Scenes.Button("wave", null, dancer.AddComponent<SimpleMove06_Anims>().Wave);
        });
        Host.Frame();
        // The sitter plays sit from the first frame, with no input.
        Assert.True(sitter.GetComponent<Animation>().IsPlaying("sit"));
        Host.Click(wave.gameObject);
        Assert.True(dancer.GetComponent<Animation>().IsPlaying("wave"));
    }

    [Fact]
    public void Follower_SnapsToTheLocalPlayer()
    {
        LogInToGarden();
        HoldFor("w", 0.5f);
        HoldFor("right", 0.3f);
        GameObject follower = null;
        // After the player has walked and turned, the follower takes its position and yaw within
        // one frame.
        Host.Build(() => follower = new GameObject("follower", typeof(GetParentPosition)));
        Host.Frame();
        Assert.True(Near(follower.transform.position, Pos));
        Assert.Equal(player.transform.eulerAngles.y, follower.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void Door_PushesItsMode_TheSliderRefusesBrokenModesAndTheModeReverts()
    {
        GameObject panel = null; DotHskDoor door = null;
        Host.Build(() =>
        {
            panel = new GameObject("panel");
            door = new GameObject("door").AddComponent<DotHskDoor>();
            door.doorScript = panel.AddComponent<DotHskDoorSlider>();
            // In inactiveOpen the slider panel sits at local x 2; inactiveClosed slides it to zero
            // within 1.1 seconds.
            door.mode = dotHskDoorMode.inactiveOpen;
        });
        Host.Frame();
        Assert.True(Near(panel.transform.localPosition, new Vector3(2f, 0f, 0f)));
        door.mode = dotHskDoorMode.inactiveClosed;
        Host.Run(1.1f);
        Assert.True(Near(panel.transform.localPosition, Vector3.zero));
        // A broken mode is refused: the next frame the door's mode is back to inactiveClosed and
        // the panel stays closed.
        door.mode = dotHskDoorMode.brokenOpen;
        Host.Frame();
        Assert.Equal(dotHskDoorMode.inactiveClosed, door.mode);
        Host.Run(1.1f);
        Assert.True(Near(panel.transform.localPosition, Vector3.zero));
    }

    [Fact]
    public void CameraEffect_RendersThroughTheEffectsBase()
    {
        // A 4x4 target is read back after one frame; every pixel must still be the camera's red
        // background.
        var target = new RenderTexture(4, 4, 0);
        Host.Build(() =>
        {
            var cam = new GameObject("effects", typeof(Camera), typeof(FinalCameraEffectsProWithTonemapping)).GetComponent<Camera>();
            cam.targetTexture = target;
            cam.backgroundColor = Color.red;
        });
        Host.Frame();
        RenderTexture.active = target;
        var shot = new Texture2D(4, 4);
        shot.ReadPixels(new Rect(0f, 0f, 4f, 4f), 0, 0);
        Assert.All(shot.GetPixels(), c => Assert.Equal(Color.red, c));
    }

    // The admin's mount summoned from the menu (Mounts, then label), after the particles its seat clicked: the player rides it.
    GameObject Ride(string label, string name)
    {
        ClickLabel("Mounts");
        ClickLabel(label);
        // 2.5 seconds let the summoned mount appear before its seat collider is clicked.
        Host.Run(2.5f);
        var mount = GameObject.Find(name);
        Host.Click(mount.GetComponentInChildren<BoxCollider>().gameObject);
        return mount;
    }

    [Fact]
    public void Robot_WalkingPlaysItsClipsAndRecordsTheCode_ItsProfileSetsTheSpeed()
    {
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        // The robot's first-gear speed is set to 6 and the update flag raised, so one second of
        // walking covers 6 units.
        player.GetComponent<Vitesse>().speed_R_f1 = 6f;
        player.GetComponent<Vitesse>().update = true;
        var bob = new Remote(server, "Bob", "garden");
        var robot = Ride("Robot On", "152_1(Clone)");
        Assert.True(StaticSwitches.LinkedToRobot);
        Host.Run(0.5f);
        var anim = robot.GetComponent<RobotAnimController>();
        // The robot plays idle while still, then walk with code 4 while moving, and the code is
        // sent in tr.
        Assert.True(robot.GetComponent<Animation>().IsPlaying("idle"));
        var start = robot.transform.position;
        Host.Hold("w", true);
        Host.Run(1f);
        Assert.True(robot.GetComponent<Animation>().IsPlaying("walk"));
        Assert.Equal(4, anim.get_no_current_anim_mvnt());
        Assert.Equal(4, bob.Received("tr").Last().GetInt("An"));
        HoldFor("w", 0f);
        Assert.Equal(start.z + 6f, robot.transform.position.z, 0);
        HoldFor("space", 1f);
        float y = robot.transform.position.y;
        Assert.True(y > start.y + 1f);
        Host.Run(1f);
        Assert.Equal(y, robot.transform.position.y, 2); // hovers: the ground test moves it no further
        // Moving while airborne plays fly and records code 2.
        Host.Hold("w", true);
        Host.Run(0.5f);
        Assert.True(robot.GetComponent<Animation>().IsPlaying("fly"));
        Assert.Equal(2, anim.get_no_current_anim_mvnt());
        Assert.Equal(2, bob.Received("tr").Last().GetInt("An"));
    }

    [Fact]
    public void Unicorn_PlaysItsSoundsBySpeedBand()
    {
        LogInToGarden("CYNOREL", "avatarCynorel_A");
        var unicorn = Ride("Unicorn On", "154(Clone)");
        Assert.True(StaticSwitches.LinkedToUnicorn);
        var bob = new Remote(server, "Bob", "garden"); // gets on his own unicorn and off it meanwhile
        // The other client's mount shows up as 153(Clone) after its AdTSp and two onSt messages,
        // onOf 1 then 2, all with the same code.
        bob.Send("AdTSp", "effect", "153", "destinary", "", "fugace", false);
        Host.Run(2.5f);
        bob.Send("onSt", "onOf", 1, "spellCode", "153");
        bob.Send("onSt", "onOf", 2, "spellCode", "153");
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("153(Clone)"));
        var source = unicorn.GetComponent<AudioSource>();
        Host.Hold("w", true);
        Host.Run(0.5f);
        // Walk gear plays HorseWalk; F2 switches to GallopingHorse at pitch 0.75, and F3 raises
        // the pitch to 1 with movement code 5.
        Assert.Equal("HorseWalk", source.clip.name);
        Assert.True(source.isPlaying);
        Host.Key("f2");
        Host.Run(0.2f);
        Assert.Equal("GallopingHorse", source.clip.name);
        Assert.Equal(0.75f, source.pitch);
        Host.Key("f3");
        Host.Run(0.2f);
        Assert.Equal(1f, source.pitch);
        Assert.Equal(5, unicorn.GetComponent<UnicornAnimController>().get_no_current_anim_mvnt());
        HoldFor("w", 0.2f);
        // Once w is released the sound source is disabled.
        Assert.False(source.enabled);
        Host.Axis("Vertical", 0.7f); // the stick pushed to the gallop's speed
        Host.Run(0.2f);
        Host.Axis("Vertical", 0f);
        // Holding the stick at 0.7 gives the same code 5 and pitch 1 as F3.
        Assert.Equal(5, unicorn.GetComponent<UnicornAnimController>().get_no_current_anim_mvnt());
        Assert.Equal(1f, source.pitch);
    }
}
