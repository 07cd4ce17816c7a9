using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The program from its login screen, with the game server stand-in; another player is a Remote.
[Collection("engine")]
public abstract class InWorld : IDisposable
{
    protected readonly GameServer.Server server = new GameServer.Server("127.0.0.1", 9933, 0);
    protected GameObject player;

    protected InWorld()
    {
        Host.Reset();
        Host.Echo = false;
        StaticSwitches.multiscene_on = false;
        StaticSwitches.LinkedToRobot = StaticSwitches.LinkedToUnicorn = StaticSwitches.LinkedToVessel = false; // a new start rides nothing
        AudioListener.volume = 1f;
        server.Start();
        SFS_Login.serverIP = "127.0.0.1";
        Scenes.Register();
        SceneManager.LoadScene("login");
        Host.Frame();
        Host.Frame();
    }

    public void Dispose() { server.Stop(); }

    // The login as a person makes it (the admin with its password); the first frames of scene_multi_00 follow.
    protected void LogIn(string name = "Alice", string button = "avatarM_B")
    {
        Host.Type(GameObject.Find("usernameField"), name);
        if (name == "CYNOREL") Host.Type(GameObject.Find("passwordField"), UnityEngine.Object.FindObjectOfType<SFS_Login>().passwordCynorel);
        Host.Click(GameObject.Find(button));
        Until(() => Loaded("scene_multi_00"));
        player = GameObject.Find("LocalPlayer");
    }

    // Logged in and standing in the first world scene with the loading panel closed.
    protected void LogInToGarden(string name = "Alice", string button = "avatarM_B")
    {
        LogIn(name, button);
        Enter("garden");
    }

    // Until the scene is there and its loading panel closed.
    protected static void Enter(string scene)
    {
        Until(() => SceneManager.GetActiveScene().name == scene && !Panel().activeSelf);
    }

    // Frames until the condition holds (at most 20 s), and one more for the load to end.
    protected static void Until(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++) Host.Frame();
        Assert.True(done());
        Host.Frame();
    }

    protected static bool Loaded(string scene) { return Host.Log.Contains("LoadScene " + scene); }

    protected string RoomOf(string name) { return server.Rooms.FirstOrDefault(r => r.UserList.Any(u => u.Name.Trim() == name))?.Name; }

    protected static GameObject Panel() { return GameObject.Find("CanvasLoadingImage").GetComponent<PanelLoading>().Panel_loading; }

    protected static void ClickLabel(string label)
    {
        Host.Click(UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.GetComponentInChildren<Text>()?.text == label).gameObject);
    }

    protected static bool Near(Vector3 a, Vector3 b, float within = 0.01f) { return Vector3.Distance(a, b) < within; }

    // Another player's avatar as a body that sets off triggers (a collider and a kinematic Rigidbody).
    protected static GameObject BodyOf(Remote r)
    {
        Until(() => GameObject.Find("remote_" + r.Id));
        var avatar = GameObject.Find("remote_" + r.Id);
        avatar.AddComponent<BoxCollider>(); avatar.AddComponent<Rigidbody>().isKinematic = true;
        return avatar;
    }

    // Its client's poses walk that avatar to the point.
    protected static void WalkTo(Remote r, GameObject avatar, Vector3 at)
    {
        r.Send("tr", "x", at.x, "y", at.y, "z", at.z, "rx", 0f, "ry", 0f, "rz", 0f, "w", 1f, "An", 2);
        Until(() => Vector3.Distance(avatar.transform.position, at) < 0.1f);
    }
}

// Another player: a second SmartFox client in the same process, logged in to the same server stand-in and joined to a room.
public class Remote
{
    public readonly SmartFox Sfs = new SmartFox();
    readonly List<(string Cmd, ISFSObject Params)> got = new List<(string, ISFSObject)>();
    public readonly List<string> Chat = new List<string>();
    public readonly List<ISFSObject> Messages = new List<ISFSObject>();

    public Remote(GameServer.Server server, string name, string room, string gender = "F", string type = "C", string level = "")
    {
        Sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e => got.Add(((string)e.Params["cmd"], (ISFSObject)e.Params["params"])));
        Sfs.AddEventListener(SFSEvent.PUBLIC_MESSAGE, e => Chat.Add(((User)e.Params["sender"]).Name.Trim() + " : " + e.Params["message"]));
        Sfs.AddEventListener(SFSEvent.OBJECT_MESSAGE, e => Messages.Add((ISFSObject)e.Params["message"]));
        Sfs.Connect(new ConfigData { Zone = server.Zone });
        server.AddAccount(name, name, gender, type, level);
        Sfs.Send(new LoginRequest(name, name));
        Join(room);
    }

    public int Id => Sfs.MySelf.Id;

    public void Join(string room) { Sfs.Send(new JoinRoomRequest(room)); }

    // An extension request with key/value pairs, each put with its own type.
    public void Send(string cmd, params object[] kv) { Sfs.Send(new ExtensionRequest(cmd, GameServer.Server.O(kv))); }

    public void SendObject(params object[] kv) { Sfs.Send(new ObjectMessageRequest(GameServer.Server.O(kv), null, null)); }

    public void Say(string text) { Sfs.Send(new PublicMessageRequest(text)); }

    // The extension responses of that command received so far.
    public List<ISFSObject> Received(string cmd)
    {
        Sfs.ProcessEvents();
        return got.Where(g => g.Cmd == cmd).Select(g => g.Params).ToList();
    }
}
