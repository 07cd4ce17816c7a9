/*
 * Checks that the multi-scene controller downloads a scene bundle over the test server's HTTP
 * side, loads the scene and joins its room. It also checks that a missing bundle shows an error
 * and later closes the loading panel. The constructor resets the host, starts a server over a
 * temporary bundles folder, and logs a SmartFox client in as the global connection before the
 * world is built. World builds only the tagged objects the controller and menu look up, and
 * WaitFor advances frames until a condition holds.
 */
using System;
using System.IO;
using System.Threading;
using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Test classes in the same xunit collection run one after another, since they share the static
/// host and switches.
/// </summary>
[Collection("engine")]
public class SceneDownloadTests : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory("bundles").FullName;
    readonly GameServer.Server server;
    readonly SmartFox sfs = new SmartFox();
    MultiSceneControler msc;
    PanelLoading loading;

    public SceneDownloadTests()
    {
        Host.Reset();
        Host.Echo = false;
        server = new GameServer.Server("127.0.0.1", 9933, 8080, folder);
        server.Start();
        sfs.Connect(new ConfigData { Zone = server.Zone });
        sfs.Send(new LoginRequest("Alice", GameServer.Server.TemporaryPassword));
        SFS2X_Connection.Connection = sfs;
        StaticSwitches.multiscene_on = true;
        Host.Scene("scene_multi_01", () => new GameObject("Ground"));
        Host.Build(World);
        Host.Frame();
    }

    public void Dispose() { server.Stop(); Directory.Delete(folder, true); }

    /// <summary>
    /// The Unity name and the displayed name are both the scene name, and the bundle download
    /// option is on, so charger_scene fetches the scene from url_assetbundle_1.
    /// </summary>
    static SceneObject Entry(string scene) => new SceneObject { nom_scene_UNITY = scene, nom_scene_AFFICHEENGAME = scene, options_scene = new SceneInterfaceProperties { telechargement_scene_assetbundle = true } };

    void World()
    {
        var player = Scenes.Make("LocalPlayer", null, typeof(DB_PersonalSpells_03), typeof(MAv_UniversalMove_01));
        player.tag = "Player";
        player.GetComponent<MAv_UniversalMove_01>().enabled = false; // only holds the fly flag here; moving needs the full player
        Scenes.Fill(player.GetComponent<DB_PersonalSpells_03>(), false);
        var network = Scenes.Make("NetworkController", null, typeof(VesselController), typeof(DontDestroyAtLoad));
        network.tag = "ntwkCtrl";
        msc = network.AddComponent<MultiSceneControler>();
        msc.liste_scenes = new[] { Entry("scene_multi_01"), Entry("scene_multi_02") };
        // Points at HTTP port 8080 of the server started in the constructor.
        msc.url_assetbundle_1 = "http://127.0.0.1:8080/assetbundles/";
        var canvas = Scenes.Make("CanvasLoadingImage", null, typeof(DontDestroyAtLoad));
        loading = canvas.AddComponent<PanelLoading>();
        loading.Panel_loading = Scenes.Make("PanelLoading", canvas, typeof(Image));
        loading.Panel_loading.SetActive(false);
        loading.Text_loading_progress = Scenes.Make("Text_loading_progress", loading.Panel_loading, typeof(Text)).GetComponent<Text>();
        loading.Text_Error = Scenes.Make("Text_Error", loading.Panel_loading, typeof(Text)).GetComponent<Text>();
        var ic = Scenes.Make("InterfaceController");
        ic.tag = "InterfaceController";
        var menu = ic.AddComponent<InterfaceMenuController>();
        menu.local_player = player;
        menu.main_camera = Scenes.Make("Main Camera", null, typeof(SkyboxSwitch));
        menu.network_controller = network;
        Scenes.Fill(menu);
    }

    void WaitFor(Func<bool> done)
    {
        // At most 300 frames with 10 ms sleeps between them. It does not assert, so each test's
        // own asserts report a timeout.
        for (int i = 0; i < 300 && !done(); i++) { Host.Frame(); Thread.Sleep(10); }
    }

    [Fact]
    public void BundleSceneLoadsAndRoomIsJoined()
    {
        // The bundle is placed under assetbundles, the product name and PC inside the served
        // folder. scene_multi_02 gets no file, which the other test relies on for its 404.
        var dir = Path.Combine(folder, "assetbundles", Application.productName, "PC");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "scene_multi_01"), "Assets/Scenes/scene_multi_01.unity\n");
        msc.charger_scene("scene_multi_01", null, false);
        WaitFor(() => sfs.LastJoinedRoom != null);
        Assert.Equal("scene_multi_01", SceneManager.GetActiveScene().name);
        Assert.True(GameObject.Find("Ground"));
        Assert.Equal("scene_multi_01", sfs.LastJoinedRoom.Name);
        // After a successful load the panel stays open and shows 100 %.
        Assert.Equal("100 %", loading.Text_loading_progress.text);
        Assert.True(loading.Panel_loading.activeSelf);
    }

    [Fact]
    public void MissingBundleShowsErrorAndClosesPanel()
    {
        msc.charger_scene("scene_multi_02", null, false);
        WaitFor(() => loading.Text_Error.text != "");
        Assert.StartsWith("Problem during the loading of scene : scene_multi_02", loading.Text_Error.text);
        Assert.Contains("404", loading.Text_Error.text);
        Assert.True(loading.Panel_loading.activeSelf);
        // Five seconds of frames give the panel time to close after the error.
        Host.Run(5f);
        Assert.False(loading.Panel_loading.activeSelf);
        Assert.Null(sfs.LastJoinedRoom);
    }
}
