/*
 * Drives the client against a second server whose HTTP side serves pictures from a temporary
 * folder. It checks picture download, default pictures, upload of a resized local file, remote
 * players' pictures and name tags, voice channel switching and wardrobe costumes seen by others.
 * The constructor swaps the base's server for this one, so every Remote here is built on web, and
 * Dispose undoes the setup in reverse order. Picture places files in the served folder before
 * login, Wait is used wherever an answer crosses HTTP, and Size tells pictures apart by their
 * pixel dimensions.
 */
using System;
using System.IO;
using System.Linq;
using SimpleFileBrowser;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Profile pictures over the server's HTTP side, voice chat and the wardrobe (issue 15).
public class ProfileVoiceWardrobeTests : InWorld, IDisposable
{
    /// <summary>
    /// Folder handed to the server as the root of its HTTP files. Each test instance gets its own,
    /// and Dispose deletes it with everything in it.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory("pictures").FullName;
    readonly GameServer.Server web;

    // The same server with its HTTP side on 8080 instead of the base's.
    public ProfileVoiceWardrobeTests()
    {
        // Stopped before the new server starts, so the client and the remotes all talk to one
        // server: the one that also serves the picture folder.
        server.Stop();
        web = new GameServer.Server("127.0.0.1", 9933, 8080, folder);
        web.Start();
        // A null answer makes the file browser yield no file. Clicking Profile_load before setting
        // it therefore leaves the picture unchanged, which the upload test checks first.
        FileBrowser.HostAnswer = null;
    }

    /// <summary>
    /// Declared with new while the class lists IDisposable again in its base list, so the interface
    /// call from xunit maps to this method. It stops web, lets the base tear down the world, and
    /// only then deletes the folder the server was serving from.
    /// </summary>
    public new void Dispose()
    {
        web.Stop();
        base.Dispose();
        Directory.Delete(folder, true);
    }

    /// <summary>
    /// Encodes a new texture of the given size as JPEG into the avatars subfolder of the served
    /// folder and returns its path. The tests identify each picture only by its width and height.
    /// </summary>
    string Picture(string file, int width, int height)
    {
        string path = Path.Combine(folder, "images_profil_avatars", file);
        File.WriteAllBytes(path, new Texture2D(width, height).EncodeToJPG());
        return path;
    }

    // Frames until the condition holds, at most 10 s of real time: HTTP answers take real time.
    static void Wait(Func<bool> done)
    {
        var end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end) { Host.Frame(); System.Threading.Thread.Sleep(2); }
        // Checked once more after the loop, so a timeout fails here instead of letting later
        // asserts run on stale state.
        Assert.True(done());
    }

    static Sprite Shown(GameObject image) { return image.GetComponent<Image>().sprite; }

    /// <summary>
    /// The sprite's Unity bool conversion is false for a null or destroyed sprite, so a missing
    /// picture counts as a mismatch instead of throwing.
    /// </summary>
    static bool Size(Sprite s, int width, int height) { return s && s.texture.width == width && s.texture.height == height; }

    static ProfileController Profile() { return UnityEngine.Object.FindObjectOfType<ProfileController>(); }

    [Fact]
    public void OwnPictureIsDownloadedElseTheDefaultOfTypeAndGender()
    {
        // The 64 by 48 size identifies this file among the shown sprites. Both the profile panel
        // and image_profil_joueur must end up showing it.
        Picture("_Alice__.jpg", 64, 48);
        LogIn();
        Wait(() => Size(Shown(Profile().image_profil), 64, 48) && Size(Shown(GameObject.Find("image_profil_joueur")), 64, 48));
    }

    [Fact]
    public void PictureWithoutFileOnServerIsTheDefaultOne()
    {
        // Selects the female option before login, so with no file on the server for this account
        // the expected fallback is profil_defaut_FN.
        Host.Click(GameObject.Find("isFemale_0"));
        LogIn("Zoe", "avatarF_D");
        // Waits for any sprite to appear, then checks that it is the very profil_defaut_FN sprite
        // object.
        Wait(() => Shown(Profile().image_profil) != null);
        Assert.Equal(Profile().profil_defaut_FN, Shown(Profile().image_profil));
    }

    [Fact]
    public void LoadedPictureIsResizedShownAndUploaded()
    {
        LogInToGarden();
        var profile = Profile();
        Wait(() => Shown(profile.image_profil) && Shown(GameObject.Find("image_profil_joueur")));
        // Sprite object before the empty load. Assert.Same below proves nothing was replaced, not
        // merely that something of equal size is shown.
        var before = Shown(profile.image_profil);
        UnityEngine.Object.FindObjectOfType<InterfaceMenuController>().edit_profile();
        Host.Click(GameObject.Find("Profile_load"));
        Host.Run(0.5f);
        Assert.Same(before, Shown(profile.image_profil));
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));

        // the user's folder also holds a picture named as the avatar: it stays as it was
        string chosen = Path.Combine(Directory.CreateTempSubdirectory("chosen").FullName, "me.png");
        // The source is 640 by 480, so the 200 by 270 checked after the upload can only come from
        // resizing. The chosen copy sits in its own temporary folder, outside the served one.
        File.Copy(Picture("source.jpg", 640, 480), chosen);
        string own = Path.Combine(Path.GetDirectoryName(chosen), "_Alice__.jpg");
        File.WriteAllText(own, "my own photo");
        FileBrowser.HostAnswer = chosen;
        Host.Click(GameObject.Find("Profile_load"));
        string uploaded = Path.Combine(folder, "images_profil_avatars", "_Alice__.jpg");
        // The upload ends with this log line. The server file and the resized sprites are checked
        // only after it appears.
        Wait(() => Host.Log.Contains("Upload done :OK"));
        Assert.True(File.Exists(uploaded));
        Assert.True(Size(Shown(profile.image_profil), 200, 270) && Size(Shown(GameObject.Find("image_profil_joueur")), 200, 270));
        Host.Run(0.5f);
        Assert.Equal("my own photo", File.ReadAllText(own));
        // No copy of the uploaded picture may be left in the client's temporary cache.
        Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, "_Alice__.jpg")));

        var later = new GameObject("later", typeof(Image));
        // A fresh Image that was never given a picture must receive the 200 by 270 version. This
        // shows the server now holds the resized file and download_photo_localPlayer fills any
        // target passed to it.
        profile.download_photo_localPlayer(later);
        Wait(() => Size(Shown(later), 200, 270));
    }

    [Fact]
    public void RemotePictureOnClickInPlayersListAndNameTags()
    {
        // 30 by 40 identifies this remote's picture. The later remote with no file must show the
        // male default instead.
        Picture("Bob.png", 30, 40);
        LogInToGarden();
        var bob = new Remote(web, "Bob", "garden");
        Until(() => GameObject.Find("remote_" + bob.Id));
        var remote = GameObject.Find("remote_" + bob.Id);
        var panel = GameObject.Find("PanelPlayerProfil").GetComponent<PicturePlayersController>();
        // Waits for the panel's first sprite before clicking, so the size check after the click
        // reflects the clicked player.
        Wait(() => Shown(panel.image_profil));
        Host.Click(remote);
        Wait(() => Size(Shown(panel.image_profil), 30, 40) && panel.txt_player_name.text == "Bob");
        // Sprite kept on the remote's avatar after the first download.
        var stored = remote.GetComponent<Profil_avatar>().image_profil;
        Host.Click(remote);
        // Sleeps in real time and then runs frames, so an HTTP answer to any second request would
        // have arrived. The panel must still show the stored sprite object, which means the second
        // click reuses it.
        System.Threading.Thread.Sleep(200);
        Host.Run(0.5f);
        Assert.Same(stored, Shown(panel.image_profil));

        // This remote has no picture file on the server, so its list entry must show
        // profil_defaut_MN.
        new Remote(web, "Carl", "garden", "M", "D");
        var menu = UnityEngine.Object.FindObjectOfType<InterfaceMenuController>();
        menu.Display_List_PlayersProfiles();
        // Ready when both players have a filled name and every active photo holds a sprite.
        // Inactive entries are left out of both this wait and the asserts.
        Wait(() => menu.Panel_List_Allphotoplayer.GetComponentsInChildren<Text>().Count(t => t.name == "PlayerName" && t.text != "") == 2
            && menu.Panel_List_Allphotoplayer.GetComponentsInChildren<Image>().Where(i => i.name == "PlayerPhoto" && i.gameObject.activeInHierarchy).All(i => i.sprite));
        var photos = menu.Panel_List_Allphotoplayer.GetComponentsInChildren<Image>().Where(i => i.name == "PlayerPhoto" && i.gameObject.activeInHierarchy).ToList();
        Assert.Contains(photos, i => Size(i.sprite, 30, 40));
        Assert.Contains(photos, i => i.sprite == Profile().profil_defaut_MN);

        // A transform message places the remote's avatar in the world so its name tag gets drawn.
        // Until waits for the tag text in the GUI output.
        bob.Send("tr", "x", 3f, "y", 1f, "z", 4f, "rx", 0f, "ry", 0f, "rz", 0f, "w", 1f, "An", 2);
        Until(() => GUI.Drawn.Contains("Bob"));
        // Alt pressed while Ctrl is held, then Ctrl released, switches the name tags off. One more
        // frame lets the GUI redraw without the tag.
        Host.Hold("left ctrl", true);
        Host.Key("left alt");
        Host.Hold("left ctrl", false);
        Host.Frame();
        Assert.DoesNotContain("Bob", GUI.Drawn);
    }

    [Fact]
    public void VoiceChatJoinsSceneChannelAndZoneChannel()
    {
        LogInToGarden();
        // Switches voice chat on. The player first joins the channel named after the scene.
        Host.Click(GameObject.Find("Panel_MenuOptions_mumble_toogle"));
        Assert.Contains("Mumble: " + StaticSwitches.avatarName + " joined channel garden", Host.Log);
        // Walks forward until the last log line names the zone's channel, then stops.
        Host.Axis("Vertical", 1f);
        Until(() => Host.Log.Last().EndsWith("joined channel Salon_jardin"));
        Host.Axis("Vertical", 0f);
        // another player's avatar walks through the zone while Alice stays inside: her channel stays
        var bob = new Remote(web, "Bob", "garden");
        var avatar = BodyOf(bob);
        // Two points 5 units along x from the zone's position, at z offsets 0 and 10, so the
        // remote's avatar moves through the zone.
        foreach (float z in new[] { 0f, 10f })
            WalkTo(bob, avatar, GameObject.Find("Zone_voix").transform.position + new Vector3(5f, 0f, z));
        Host.Run(0.5f);
        // Only the first join of the scene channel may be logged. Another avatar entering or
        // leaving the zone must not switch the local player's channel.
        Assert.Single(Host.Log, l => l.EndsWith("joined channel garden"));
        // Walking on takes the player out of the zone, which must bring back the scene channel.
        Host.Axis("Vertical", 1f);
        Until(() => Host.Log.Last().EndsWith("joined channel garden"));
        Host.Axis("Vertical", 0f);
        // The second click switches voice chat off, which disconnects and clears the shared voice
        // object.
        Host.Click(GameObject.Find("Panel_MenuOptions_mumble_toogle"));
        Assert.EndsWith("disconnected", Host.Log.Last());
        Assert.Null(MumbleComponent.get_mumble_object());
    }

    [Fact]
    public void WardrobeDressesLocalAvatarAndOthersSeeTheCostume()
    {
        LogInToGarden();
        var bob = new Remote(web, "Bob", "garden");
        Until(() => GameObject.Find("remote_" + bob.Id));
        var clothes = player.GetComponentInChildren<AvatarClothesController>();
        Host.Click(GameObject.Find("Vestiaire_open"));
        // Each click steps one wardrobe list. Two cape steps give cape 2, and crowns going next
        // then prev land back on 0, which hides the crown slot.
        foreach (var b in new[] { "costume_next", "capes_next", "capes_next", "cape_modele_next", "sceptres_next", "couronnes_next", "couronnes_prev", "bracelets_next" })
            Host.Click(GameObject.Find("Vestiaire_" + b));
        Assert.Equal("Toge_bas_M", clothes.corps_lower.material.name);
        Assert.Equal("capes_argent_2", clothes.emplacement_capes.GetComponentInChildren<Renderer>().material.name);
        Assert.Equal("sceptres_or(Clone)", clothes.emplacement_sceptres.transform.GetChild(0).name);
        Assert.False(clothes.emplacement_couronnes.activeSelf);
        Assert.True(clothes.emplacement_braceletG.GetComponentInChildren<Accessoire_Material_Controller>() && clothes.emplacement_braceletD.GetComponentInChildren<Accessoire_Material_Controller>());
        Host.Click(GameObject.Find("Vestiaire_close"));
        Until(() => bob.Received("SetCost").Count == 1);
        var sent = bob.Received("SetCost")[0];
        // The costume sent to others on closing, read field by field: costume 1, cape 2, cape
        // model 1, sceptre 1, bracelet 1, crown 0, matching the clicks above.
        Assert.Equal(new[] { 1, 2, 1, 1, 1, 0 }, new[] { "no_cost", "no_cape", "no_mod_cape", "no_sceptre", "no_bracelet", "no_couronne" }.Select(sent.GetInt));

        // A remote costume with other values. Sceptre 2 and cape 1 are expected to show silver
        // sceptres and gold capes, the reverse of the local choice; bracelet 0 hides the left
        // bracelet slot and crown 1 shows a crown.
        bob.Send("SetCost", "genre_av", "F", "type_av", "C", "nom_vestiaire", "Imperieux", "no_cost", 1, "no_cape", 1, "no_mod_cape", 1, "no_sceptre", 2, "no_bracelet", 0, "no_couronne", 1);
        var worn = GameObject.Find("remote_" + bob.Id).GetComponent<AvatarClothesController>();
        // Waits on the upper body material, which the F gender in the message selects.
        Until(() => worn.corps_upper.material.name == "Toge_haut_F");
        Assert.Equal("capes_or_2", worn.emplacement_capes.GetComponentInChildren<Renderer>().material.name);
        Assert.Equal("sceptres_argent(Clone)", worn.emplacement_sceptres.transform.GetChild(0).name);
        Assert.True(worn.emplacement_couronnes.GetComponentInChildren<Accessoire_Material_Controller>() && !worn.emplacement_braceletG.activeSelf);
    }
}
