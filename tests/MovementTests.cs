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

    static void HoldFor(string key, float seconds) { Host.Hold(key, true); Host.Run(seconds); Host.Hold(key, false); Host.Frame(); }

    [Fact]
    public void Keys_WalkTurnTakeOffHoverDescendLandAndSit()
    {
        LogInToGarden();
        var start = Pos;
        Assert.True(Mov.grounded);
        HoldFor("w", 1f);
        Assert.True(Near(Pos, start + new Vector3(0f, 0f, 4f), 0.1f));
        Assert.Equal(2, AvAnim.get_no_current_anim_mvnt());
        HoldFor("right", 0.5f);
        Assert.Equal(35f, player.transform.eulerAngles.y, 0);
        HoldFor("space", 1f);
        Assert.False(Mov.grounded);
        Assert.Equal(0f, Mov.gravity);
        Assert.False(Animator.GetBool("Grounded"));
        float y = Pos.y;
        Assert.True(y > start.y + 6f);
        Host.Run(1f);
        Assert.Equal(y, Pos.y, 2);
        HoldFor("x", 2f);
        Assert.Equal(start.y, Pos.y, 2);
        Assert.True(Mov.grounded);
        Assert.Equal(10f, Mov.gravity);
        Assert.True(Animator.GetBool("Grounded"));
        Host.Key("x");
        Host.Frame();
        Assert.True(Animator.GetBool("Lotus"));
        Assert.Equal(8, AvAnim.get_no_current_anim_mvnt());
        HoldFor("up", 0.2f);
        Assert.False(Animator.GetBool("Lotus"));
    }

    [Fact]
    public void MouseButtons_RightTurnsBodyToCamera_BothRunForward()
    {
        LogInToGarden();
        var cam = Camera.main.transform;
        Host.Hold("mouse1", true);
        Host.Drag(1, 225f, 0f);
        float camYaw = cam.eulerAngles.y;
        Assert.Equal(90f, camYaw, 0);
        Host.Run(3f);
        Assert.Equal(camYaw, player.transform.eulerAngles.y, 0);
        var start = Pos;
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
        Assert.False(StaticSwitches.walking);
        Host.Hold("w", true);
        Host.Run(1f);
        Assert.Equal(0.4f, Animator.GetFloat("Speed"), 3);
        HoldFor("w", 0f);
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
        Assert.InRange(cam.eulerAngles.y, 35f, 40f);
        Host.Run(3f);
        Assert.Equal(0f, Mathf.DeltaAngle(cam.eulerAngles.y, 0f), 0);
        Assert.Equal(9f, wow.get_zoom_value(), 2);
        Host.Wheel(-1f);
        Assert.Equal(9f * 1.08f, wow.get_zoom_value(), 2);
        Assert.Equal(9f * 1.08f, Vector3.Distance(cam.position, player.transform.position + Vector3.up * wow.targetHeight), 1);
        var avatar = AvAnim.gameObject;
        var animator = Animator;
        Host.Key("x");
        Assert.True(animator.GetBool("Lotus"));
        for (int i = 0; i < 40 && wow.get_zoom_value() > wow.minDistance; i++) Host.Wheel(1f);
        Host.Frame();
        Assert.False(avatar.activeSelf);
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
        Assert.True(Camera.main.GetComponent<Animation>().IsPlaying("fade"));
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
        player.transform.position = new Vector3(zone.x + 4f, Pos.y, zone.z);
        HoldFor("left", 128 * 0.02f / 2f);
        Host.Hold("w", true);
        Until(() => Camera.main.GetComponent<Animation>().IsPlaying("fade"));
        Host.Hold("w", false);
        Host.Run(1.1f);
        var d = Pos - GameObject.Find("Teleport_arrival").transform.position;
        Assert.InRange(d.x, 0f, 3f);
        Assert.InRange(d.z, 0f, 3f);
        Assert.Equal(Pos.x, bob.Received("tr").Last().GetFloat("x"), 2);
    }

    [Fact]
    public void SoundZone_FeetOnTheGroundPlane_PlayTheFootstep()
    {
        LogInToGarden();
        var zone = GameObject.Find("SoundZone").transform.position;
        player.transform.position = new Vector3(zone.x, Pos.y, zone.z - 3f);
        Host.Frame();
        var feet = player.transform.Find("Feet").GetComponent<AudioSource>();
        Assert.False(feet.isPlaying);
        HoldFor("w", 0.5f);
        Assert.True(feet.isPlaying);
        Assert.Contains("I play Foot-Sound", Host.Log);
    }
}
