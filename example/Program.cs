// The start: the game server stand-in, the client pointed at it, the login scene, then a person's typed actions from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Example
{
    static void Main()
    {
        // The server listens on 9933 and 8080. Port 8080 is the one whose /assetbundles/ path
        // MultiScene gives to MultiSceneControler, and Bundles writes into this server's Folder.
        var server = new GameServer.Server("127.0.0.1", 9933, 8080);
        server.Start();
        Scenes.Bundles(server.Folder);
        SFS_Login.serverIP = "127.0.0.1";
        // Builders must be registered before LoadScene asks for "login".
        Scenes.Register();
        SceneManager.LoadScene("login");
        // Two frames run so the login scene exists before the first typed command.
        Host.Frame();
        Host.Frame();
        string line;
        // The loop stops on a quit request, at the end of input, or on the word "quit".
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // With count 3 the last piece keeps its inner spaces: "type usernameField Ann Lee"
            // gives ["type", "usernameField", "Ann Lee"].
            var w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            if (w[0] == "quit") break;
            // A failing command prints its message and the loop goes on, so Show still reports
            // what changed before the failure.
            try { Do(w); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            Show();
        }
        server.Stop();
    }

    static void Do(string[] w)
    {
        string arg = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "type": Host.Type(Find(arg), w.Length > 2 ? w[2] : ""); break;
            // Every word after "click" is joined, so labels with spaces work, as in "click Players
            // Profiles".
            case "click": Host.Click(Find(string.Join(" ", w.Skip(1)))); break;
            case "key": Host.Key(arg); break;
            // One frame runs after a key changes state, so scripts see the press or release before
            // the next command.
            case "hold": Host.Hold(arg, true); Host.Frame(); break;
            case "release": Host.Hold(arg, false); Host.Frame(); break;
            // "file" with no path sets HostAnswer to null.
            case "file": SimpleFileBrowser.FileBrowser.HostAnswer = w.Length > 1 ? string.Join(" ", w.Skip(1)) : null; break;
            case "wait": Host.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            // A missing dy defaults to "0". Both numbers use the invariant culture, so "1.5"
            // parses the same whatever the machine's locale.
            case "drag": Host.Drag(0, float.Parse(arg, CultureInfo.InvariantCulture), float.Parse(w.Length > 2 ? w[2] : "0", CultureInfo.InvariantCulture)); break;
            case "wheel": Host.Wheel(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            default: Console.WriteLine("commands: type <object> <text>, click <object>, key <key>, hold <key>, release <key>, wait <seconds>, file [<path>], drag <dx> <dy>, wheel <notches>, quit"); break;
        }
    }

    // What the screen shows: each text that changed since the last command.
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    /// <summary>
    /// Empty texts are skipped. A Text is printed the first time it is non-empty and whenever it
    /// changes, with newlines flattened so each text fits on one line.
    /// </summary>
    static void Show()
    {
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.text != "" && (!shown.TryGetValue(t, out var s) || s != t.text))
                Console.WriteLine("[" + t.name + "] " + (shown[t] = t.text).Replace("\n", " "));
    }

    /// <summary>
    /// When neither lookup matches, it throws ArgumentException, which Main catches and prints.
    /// </summary>
    static GameObject Find(string name)
    {
        // else a menu button, by its label
        return GameObject.Find(name) ?? UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.GetComponentInChildren<Text>()?.text == name)?.gameObject
            ?? throw new ArgumentException("no active object or button named '" + name + "'");
    }
}
