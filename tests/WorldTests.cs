/*
 * Checks scene loading and switching for the logged-in player: the first load behind the loading
 * panel, the room join that spawns the player and other players' objects, changes by portal, menu,
 * teleport call and walking, following a pilot to an unlisted scene, a lost connection, and the
 * objects kept across loads. Tests drive Host time and input, then check the active scene, the
 * player's room on the server, log lines and found objects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WorldTests : InWorld
{
    [Fact]
    public void FirstSceneLoadsBehindLoadingPanelAndJoinsItsRoom()
    {
        LogIn();
        Assert.True(Panel().activeSelf);
        Assert.Equal("loading_garden", Panel().GetComponent<Image>().sprite.name);
        // After 0.3 s the loading text has started; the garden room exists and the sound stays
        // muted during the load.
        Host.Run(0.3f);
        Assert.StartsWith("Loading .", GameObject.Find("TextLoading").GetComponent<Text>().text);
        Assert.Contains(server.Rooms, r => r.Name == "garden");
        Host.Run(4f);
        Assert.Equal(0f, AudioListener.volume);
        Until(() => Loaded("garden"));
        Assert.Equal("garden", SceneManager.GetActiveScene().name);
        Assert.Same(player, GameObject.Find("LocalPlayer"));
        Assert.Equal("garden", RoomOf("Alice"));
    }

    [Fact]
    public void RoomJoinSpawnsPlayerBuildsAvatarAndClosesPanel()
    {
        // Bob's name has spaces around it, yet his avatar is still found by id.
        var bob = new Remote(server, " Bob  ", "garden");
        // The LaPo has only a ship id and seat count, no pose.
        bob.Send("LaPo", "shipID", "Ship_01", "nb_seats", 2);
        LogIn();
        Until(() => Loaded("garden"));
        // The panel and muted sound last past 4.8 s after the load and are gone 0.4 s later.
        Host.Run(4.8f);
        Assert.True(Panel().activeSelf);
        Assert.Equal(0f, AudioListener.volume);
        Host.Run(0.4f);
        // The player must stand on one of the Sphere markers of the spawn group.
        var spheres = GameObject.Find("SpawnPointGroup_RaceBlanche").GetComponentsInChildren<Transform>().Where(t => t.name == "Sphere");
        Assert.Contains(spheres, s => Near(s.position, player.transform.position));
        var avatar = player.transform.Find("RaceBlancheM(Clone)");
        Assert.NotNull(avatar);
        Assert.True(Near(avatar.position, player.transform.position));
        Assert.NotNull(GameObject.Find("remote_" + bob.Id));
        Assert.NotNull(GameObject.Find("Ship_01"));
        Assert.Equal("Sky_Day", RenderSettings.skybox.name);
        Assert.False(Panel().activeSelf);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void PortalAndSceneMenuChangeScene()
    {
        LogIn();
        Enter("garden");
        Host.Click(GameObject.Find("Portal_temple"));
        Host.Run(1f);
        // Called within a second of the portal click, this teleport to Garden must not load the
        // garden: the log shows one garden load, from the first Enter.
        GameObject.Find("NetworkController").GetComponent<MultiSceneControler>().teleport_to_scene("Garden");
        Enter("temple");
        Assert.Equal("temple", RoomOf("Alice"));
        Assert.Equal(1, Host.Log.Count(l => l == "LoadScene garden"));
        ClickLabel("Scenes");
        ClickLabel("Garden");
        Enter("garden");
        Assert.Equal(2, Host.Log.Count(l => l == "LoadScene garden"));
        Assert.Equal("garden", RoomOf("Alice"));
        // Holding the Vertical axis walks the player until the temple has loaded a second time,
        // then the input is released.
        Host.Axis("Vertical", 1f);
        Until(() => Host.Log.Count(l => l == "LoadScene temple") == 2);
        Host.Axis("Vertical", 0f);
        Enter("temple");
        Assert.Equal("temple", RoomOf("Alice"));
    }

    // A vessel's pilot takes its passengers to a scene that is not in this player's scene list.
    [Fact]
    public void PassengerFollowsPilotToUnlistedSceneAndCanChangeSceneAgain()
    {
        var pilot = new Remote(server, "Bob", "garden");
        LogInToGarden();
        // The CSc has no _room field, and the scene is not in the player's list, yet the player
        // must follow and then still change scene from the menu.
        pilot.SendObject("_cmd", "CSc", "_scene", "observatory");
        Enter("observatory");
        Assert.Equal("observatory", RoomOf("Alice"));
        ClickLabel("Scenes");
        ClickLabel("Temple");
        Enter("temple");
        Assert.Equal("temple", RoomOf("Alice"));
    }

    [Fact]
    public void LostConnectionReturnsToLoginWithoutKeptObjects()
    {
        LogIn();
        Enter("garden");
        var network = GameObject.Find("NetworkController");
        server.Cut("Alice");
        // 0.2 s after the cut the login scene is active and the network controller, player and
        // interface are destroyed.
        Host.Run(0.2f);
        Assert.Equal("login", SceneManager.GetActiveScene().name);
        Assert.False(network);
        Assert.False(player);
        Assert.Null(GameObject.Find("Interface"));
        Assert.True(GameObject.Find("LoginMenu").activeSelf);
    }

    [Fact]
    public void DontDestroyAtLoadKeepsRootsAcrossLoads()
    {
        LogIn();
        // These roots, found before the load, must be the same objects after it, while
        // InitLoadScene is removed.
        var kept = new[] { "NetworkController", "Interface", "CanvasLoadingImage", "Main Camera", "FPS" }.Select(GameObject.Find).ToArray();
        var init = GameObject.Find("InitLoadScene");
        Enter("garden");
        Assert.False(init);
        foreach (var go in kept) Assert.Same(go, GameObject.Find(go.name));
        Assert.NotNull(GameObject.Find("InterfaceController"));
    }
}
