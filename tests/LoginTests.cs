using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("engine")]
public class LoginTests : IDisposable
{
    readonly GameServer.Server server = new GameServer.Server("127.0.0.1", 9933, 0);
    SFS_Login login;

    public LoginTests()
    {
        Host.Reset();
        Host.Echo = false;
        StaticSwitches.multiscene_on = false;
        server.Start();
        SFS_Login.serverIP = "127.0.0.1";
        Scenes.Register();
        Open();
    }

    public void Dispose() { server.Stop(); }

    void Open()
    {
        SceneManager.LoadScene("login");
        Host.Frame();
        Host.Frame();
        // Two frames after the load request the login scene is up, so its SFS_Login can be found.
        login = UnityEngine.Object.FindObjectOfType<SFS_Login>();
    }

    void LogIn(string name, string button, string password = null)
    {
        Host.Type(GameObject.Find("usernameField"), name);
        if (password != null) Host.Type(GameObject.Find("passwordField"), password);
        Host.Click(GameObject.Find(button));
        Host.Run(1f);
    }

    /// <summary>
    /// Collapses each run of whitespace, line breaks included, into one space and trims the ends,
    /// so a message spread over several lines compares as one line.
    /// </summary>
    string Message() { return Regex.Replace(login.messageText.text, @"\s+", " ").Trim(); }

    bool Loaded() { return Host.Log.Contains("LoadScene scene_multi_00"); }

    [Fact]
    public void OpeningWipesKeptObjectsAndShowsLoginMenu()
    {
        GameObject kept = null;
        Host.Build(() => DontDestroyOnLoadManager.DontDestroyOnLoad(kept = new GameObject("kept")));
        Open();
        // Reopening the login scene must have destroyed the object kept across loads; this
        // assertion relies on UnityEngine.Object converting to false once destroyed.
        Assert.False(kept);
        Assert.True(GameObject.Find("LoginMenu").activeSelf);
        Assert.Equal(0, login.choix_lamgue.value);
    }

    [Fact]
    public void GenderTogglesSwitchAvatarPanels()
    {
        Assert.True(login.panelusersMale.activeSelf);
        Host.Click(GameObject.Find("isFemale_0"));
        Assert.True(login.panelusersFemale.activeSelf);
        Assert.False(login.panelusersMale.activeSelf);
        Host.Click(GameObject.Find("isMale_0"));
        Assert.True(login.panelusersMale.activeSelf);
        Assert.False(login.panelusersFemale.activeSelf);
    }

    [Fact]
    public void AdminNameShowsAdminPanel()
    {
        // The admin name padded with spaces must still show the admin panel.
        Host.Type(GameObject.Find("usernameField"), " CYNOREL ");
        Host.Frame();
        Assert.True(login.panelCynorel.activeSelf);
        Assert.False(login.panelTempUsers.activeSelf);
        Host.Type(GameObject.Find("usernameField"), "Alice");
        Host.Frame();
        Assert.False(login.panelCynorel.activeSelf);
        Assert.True(login.panelTempUsers.activeSelf);
    }

    [Fact]
    public void PublicUserLogsInAndLoadsMultiScene()
    {
        Host.Click(GameObject.Find("isFemale_0"));
        LogIn("Alice", "avatarF_C");
        Assert.True(Loaded());
        Assert.True(StaticSwitches.multiscene_on);
        // The name is stored padded, with one space before and two after, and the same padded form
        // keys the server account.
        Assert.Equal(" Alice  ", StaticSwitches.avatarName);
        Assert.Equal("C", StaticSwitches.avatarType);
        Assert.Equal("F", StaticSwitches.avatarGenre);
        Assert.Equal("", StaticSwitches.levelCode);
        Assert.Equal(SFS2X_Connection.Connection.MySelf.Id, StaticSwitches.sfs_id);
        Assert.Equal(Application.productName, server.Accounts[" Alice  "].Base);
        Assert.Contains(server.Log, l => l.StartsWith("logout"));
        Assert.Contains("UDP operationnel", Host.Log);
    }

    [Fact]
    public void AdminLogsInWithRightPasswordOnly()
    {
        LogIn("CYNOREL", "avatarCynorel_A", "wrong");
        Assert.Equal("Password for Cynorel is not correct !", Message());
        Assert.False(Loaded());
        LogIn("CYNOREL", "avatarCynorel_A", login.passwordCynorel);
        Assert.True(Loaded());
        Assert.Equal("111111", StaticSwitches.levelCode);
        Assert.Equal("A", StaticSwitches.avatarType);
    }

    [Fact]
    public void ReturningPlayerLogsInAgain()
    {
        // The account holds type D, but after login the type is B, taken from the avatar button
        // that was clicked.
        server.AddAccount(" Carol  ", "Carol", "F", "D");
        LogIn("Carol", "avatarM_B");
        Assert.True(Loaded());
        Assert.Equal("B", StaticSwitches.avatarType);
    }

    [Fact]
    public void ErrorsLandInMessageText()
    {
        LogIn("", "avatarM_B");
        Assert.Equal("Please, fill entirely the Username !", Message());
        // An existing account with a different password makes the name count as taken.
        server.AddAccount(" Bob  ", "other");
        LogIn("Bob", "avatarM_B");
        Assert.StartsWith("The UserName already exists!", Message());
        Host.Type(GameObject.Find("usernameField"), "Eve");
        Host.Click(GameObject.Find("avatarM_B"));
        // Cutting the connection right after the click, before any frame runs, must give the
        // connection-lost message. Once the server is stopped, a new attempt must report that
        // nothing answers at the address.
        server.Cut(null);
        Host.Frame();
        Assert.Equal("Connection lost : no connection to server", Message());
        server.Stop();
        LogIn("Dan", "avatarM_B");
        Assert.Contains("no server answers at 127.0.0.1:9933", Message());
        Assert.False(Loaded());
    }

    [Fact]
    public void ExitButtonQuits()
    {
        Host.Click(GameObject.Find("Exit"));
        Assert.Contains("Application.Quit", Host.Log);
    }
}
