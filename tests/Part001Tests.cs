/*
 * Builds small scenes of plain GameObjects for single scene components and checks what each one
 * does on clicks, triggers, keys, pointer moves, animation events or elapsed time. Each test
 * starts from Host.Reset in the constructor and creates its objects inside Host.Build. It then
 * drives frames with Host.Frame or Host.Run and reads the results from component state, playing
 * clips, AudioSource.lastPlayed, GUI.Drawn and Host.Log. Zones sit at the origin and bodies start
 * outside them, so a test causes an entry or an exit just by changing a body's position.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs test classes in the same collection one after another, so they do not share the Host
/// world in parallel.
/// </summary>
[Collection("engine")]
public class Part001Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a reset world with Echo
    /// off.
    /// </summary>
    public Part001Tests() { Host.Reset(); Host.Echo = false; }

    internal static GameObject Go(string name, float x = 0, float y = 0, float z = 0) { var g = new GameObject(name); g.transform.position = new Vector3(x, y, z); return g; }
    internal static Animation Anim(GameObject g, string clip = null) { var a = g.AddComponent<Animation>(); if (clip != null) a.clip = new AnimationClip(clip); return a; }
    internal static bool Playing(GameObject g, string clip) { return g.GetComponent<Animation>().IsPlaying(clip); }
    /// <summary>
    /// The camera carries the fondu clip that the teleport and hostess tests expect to see playing.
    /// </summary>
    static GameObject Cam() { var c = Go("Camera"); c.tag = "MainCamera"; c.AddComponent<Camera>(); Anim(c, "fondu"); return c; }
    /// <summary>
    /// Zones are triggers at x (0 by default), and bodies default to x = 20, outside them, so
    /// moving a body to the origin counts as an entry.
    /// </summary>
    static GameObject Zone(float x = 0) { var z = Go("zone", x); z.AddComponent<BoxCollider>().isTrigger = true; return z; }
    static GameObject Body(string tag = "Untagged", float x = 20) { var b = Go("body", x); b.tag = tag; b.AddComponent<BoxCollider>(); b.AddComponent<Rigidbody>(); return b; }
    static bool Logged(string line) { return Host.Log.Contains(line); }

    [Fact]
    public void PortalAndLaunch_Click_OpenTheirAddress()
    {
        GameObject p = null, l = null;
        Host.Build(() => { Cam(); p = Go("portal", 0, 0, 10); p.AddComponent<BoxCollider>(); p.AddComponent<PortalAdmirals>(); l = Go("launch", 2, 0, 10); l.AddComponent<BoxCollider>(); l.AddComponent<LaunchChrome>(); });
        Host.Click(p);
        Host.Click(l);
        Assert.True(Logged("OpenURL http://www.portals.example/portails/06t_amiraux.php"));
        Assert.True(Logged("OpenURL file://C:\\CENTRALECONTROLE/Chrome"));
    }

    [Fact]
    public void Openhtml_AnythingEntering_OpensShowcase()
    {
        GameObject b = null;
        Host.Build(() => { Zone().AddComponent<openhtml>(); b = Body(); });
        // The first frame, with the untagged body still at x = 20, must open nothing.
        Host.Frame();
        Assert.DoesNotContain(Host.Log, s => s.StartsWith("OpenURL"));
        b.transform.position = Vector3.zero;
        Host.Frame();
        Assert.True(Logged("OpenURL http://www.sitevitrine.example"));
    }

    [Fact]
    public void Spinners_TurnEachFrame_VisibilityPairStopsAndResumes()
    {
        GameObject s = null, t = null;
        Host.Build(() => { Cam(); s = Go("spin", 0, 0, 10); s.AddComponent<MeshRenderer>(); s.AddComponent<YawSpinnerFast>(); t = Go("tour", 0, 0, -10); t.AddComponent<MeshRenderer>(); t.AddComponent<tourdroiteef10>(); });
        Host.Run(0.2f);
        // Over 0.2 s YawSpinnerFast turns 2 degrees and tourdroiteef10 turns 0.2, which is 10 and
        // 1 degrees per second.
        Assert.Equal(2f, s.transform.eulerAngles.y, 2);
        Assert.Equal(0.2f, t.transform.eulerAngles.y, 3);
        // Behind the camera the spinner disables itself; its angle is read after one frame and
        // must not change while it stays hidden.
        s.transform.position = new Vector3(0, 0, -10);
        Host.Frame();
        float y = s.transform.eulerAngles.y;
        Host.Run(0.2f);
        Assert.False(s.GetComponent<YawSpinnerFast>().enabled);
        Assert.Equal(y, s.transform.eulerAngles.y, 3);
        s.transform.position = new Vector3(0, 0, 10);
        Host.Run(0.2f);
        Assert.True(s.GetComponent<YawSpinnerFast>().enabled);
        // Back in front, it re-enables and gains 1.8 degrees over the next 0.2 s.
        Assert.Equal(y + 1.8f, s.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void TextureAnimations_MoveOffsetWithTime()
    {
        Renderer a = null, b = null;
        Host.Build(() => { var g = Go("eau"); a = g.AddComponent<MeshRenderer>(); g.AddComponent<ScrollUV1B>(); var h = Go("sprite"); b = h.AddComponent<MeshRenderer>(); h.AddComponent<AnimatedTextureUV1>(); });
        Host.Run(1.51f);
        // ScrollUV1B offsets both axes by half the elapsed time.
        Assert.Equal(Time.time * 0.5f, a.material.mainTextureOffset.x, 4);
        Assert.Equal(Time.time * 0.5f, a.material.mainTextureOffset.y, 4);
        // AnimatedTextureUV1 shows one cell 1/24 wide, and at 1.51 s its offset is 15/24.
        Assert.Equal(15f / 24f, b.material.mainTextureOffset.x, 3);
        Assert.Equal(1f / 24f, b.material.mainTextureScale.x, 4);
    }

    [Fact]
    public void LookAtsAndBillboard_FaceTheirTarget()
    {
        GameObject a = null, b = null;
        Host.Build(() => { var cible = Go("cible", 10); a = Go("a"); a.AddComponent<LookAts>().cible = cible.transform; b = Go("b", 10, 0, 10); b.AddComponent<Billboard_>().cam = cible.transform; });
        Host.Frame();
        // Object a, at the origin, looks at a target at x = 10, so its forward is +x; b, at (10,
        // 0, 10), faces its cam at (10, 0, 0), so its forward is -z.
        Assert.True(Vector3.Distance(a.transform.forward, Vector3.right) < 1e-3f);
        Assert.True(Vector3.Distance(b.transform.forward, Vector3.back) < 1e-3f);
    }

    [Fact]
    public void EauTrigger_SwapsWaterOnEnterAndExit()
    {
        GameObject ext = null, inte = null, b = null;
        Host.Build(() => { ext = Go("eauExt"); inte = Go("eauInt"); inte.SetActive(false); var e = Zone().AddComponent<EauTrigger>(); e.eauExt = ext; e.eauInt = inte; b = Body(); });
        b.transform.position = Vector3.zero;
        Host.Frame();
        // Entering hides eauExt and shows eauInt, and leaving swaps them back.
        Assert.True(!ext.activeSelf && inte.activeSelf);
        b.transform.position = new Vector3(20, 0, 0);
        Host.Frame();
        Assert.True(ext.activeSelf && !inte.activeSelf);
    }

    [Fact]
    public void OuverturePorte_OpensAndClosesWithSound()
    {
        GameObject porte = null, b = null;
        Host.Build(() => { porte = Go("porte", 5); Anim(porte); porte.AddComponent<AudioSource>().clip = new AudioClip("grince"); Zone().AddComponent<Ouverture_Porte>().porte = porte; b = Body(); });
        var audio = porte.GetComponent<AudioSource>();
        b.transform.position = Vector3.zero;
        Host.Frame();
        // Entering plays ouverture with its sound; two seconds later both have stopped, and
        // leaving plays fermeture with the sound again.
        Assert.True(Playing(porte, "ouverture") && audio.isPlaying);
        Host.Run(2f);
        Assert.False(Playing(porte, "ouverture") || audio.isPlaying);
        b.transform.position = new Vector3(20, 0, 0);
        Host.Frame();
        Assert.True(Playing(porte, "fermeture") && audio.isPlaying);
    }

    [Fact]
    public void Teleports_FadeThenMovePlayer_OrSayNoCamera()
    {
        // Each teleport type runs with and without a main camera, and Host.Reset clears the
        // objects of the previous pass.
        foreach (var kind in new[] { typeof(TeleportLocal1), typeof(TeleportAllianceTempleNew) })
            foreach (bool withCam in new[] { true, false })
            {
                Host.Reset();
                GameObject cam = null, player = null, dest = null;
                Host.Build(() =>
                {
                    if (withCam) cam = Cam();
                    dest = Go("destination", 100, 0, 100);
                    var tp = Zone().AddComponent(kind);
                    // The field is set by reflection because the component type varies, so both
                    // types need a public field named destination.
                    kind.GetField("destination").SetValue(tp, dest.transform);
                    Body("Other"); player = Body("Player", 30);
                });
                // A first frame with the player at x = 30 makes the move that follows a real
                // entry.
                Host.Frame();
                player.transform.position = Vector3.zero;
                Host.Frame();
                Assert.Equal(withCam, cam && Playing(cam, "fondu"));
                Assert.Equal(!withCam, Logged(" ne trouve pas la camera"));
                // The player is not moved on entry. Only after 1.1 s, and only with a camera, does
                // it reach (100, 0, 100); without a camera it stays put and a log line reports the
                // missing camera.
                Assert.Equal(Vector3.zero, player.transform.position);
                Host.Run(1.1f);
                Assert.Equal(withCam ? dest.transform.position : Vector3.zero, player.transform.position);
            }
    }

    [Fact]
    public void HostessDialog_GreetsPagesHelpTeleportsAndCloses()
    {
        GameObject h = null, interro = null, joueur = null, d1 = null, d2 = null;
        HostessDialog dlg = null;
        Host.Build(() =>
        {
            Cam(); interro = Go("interro"); Anim(interro, "tourne");
            joueur = Go("joueur"); d1 = Go("coupole", 50); d2 = Go("temple", 0, 0, 80);
            h = Go("hotesse", 0, 0, 10); h.AddComponent<BoxCollider>(); h.AddComponent<AudioSource>();
            dlg = h.AddComponent<HostessDialog>();
            dlg.bonjourVoyageur = new AudioClip("bonjour"); dlg.cEstTresSimple = new AudioClip("simple");
            dlg.image1 = new Texture2D(1, 1) { name = "slide1" }; dlg.image2 = new Texture2D(1, 1) { name = "slide2" };
            dlg.image3 = new Texture2D(1, 1) { name = "slide3" }; dlg.image4 = new Texture2D(1, 1) { name = "slide4" };
            dlg.joueur = joueur.transform; dlg.destination1 = d1.transform; dlg.destination2 = d2.transform; dlg.interro = interro;
        });
        var audio = h.GetComponent<AudioSource>();
        Host.Click(h);
        // A click greets with the bonjour clip, draws the title and hides interro until the dialog
        // closes.
        Assert.Equal("bonjour", audio.lastPlayed.name);
        Assert.Contains("Hotesse d'accueil", GUI.Drawn);
        Assert.False(interro.activeSelf);
        Host.GuiClick("Comment deplacer mon avatar ?");
        Assert.Equal("simple", audio.lastPlayed.name);
        // The help page opens on slide1, and each Suivant click moves one slide on, up to slide4.
        foreach (var slide in new[] { "slide2", "slide3", "slide4" }) { Host.GuiClick("Suivant >>"); Assert.Contains(slide, GUI.Drawn); }
        Host.GuiClick("Merci !");
        Assert.True(interro.activeSelf);
        Host.Click(h);
        Host.GuiClick("Je voudrais me teleporter");
        Host.GuiClick("Stars Temple");
        // Picking a destination starts the camera fade and moves joueur after about a second:
        // first to temple at (0, 0, 80), then to coupole at (50, 0, 0).
        Assert.True(Playing(GameObject.FindWithTag("MainCamera"), "fondu"));
        Host.Run(1.1f);
        Assert.Equal(d2.transform.position, joueur.transform.position);
        Host.Click(h);
        Host.GuiClick("Je voudrais me teleporter");
        Host.GuiClick("Dans la coupole de méditation");
        Host.Run(1.1f);
        Assert.Equal(d1.transform.position, joueur.transform.position);
        Host.Click(h);
        Host.GuiClick("Au revoir");
        // After Au revoir, one frame passes before the title is no longer drawn.
        Host.Frame();
        Assert.DoesNotContain("Hotesse d'accueil", GUI.Drawn);
        Assert.True(interro.activeSelf);
    }

    [Fact]
    public void MouseOver_HighlightsOnEnterRestoresOnExit()
    {
        GameObject g = null, interro = null, mouse = null;
        Renderer r = null;
        Host.Build(() =>
        {
            Cam(); interro = Go("interro"); Anim(interro, "tourne"); mouse = Go("souris"); mouse.SetActive(false);
            g = Go("hotesse", 0, 0, 10); g.AddComponent<BoxCollider>(); g.AddComponent<AudioSource>();
            r = g.AddComponent<MeshRenderer>(); r.material.color = Color.red;
            var m = g.AddComponent<mouseOver>(); m.interro = interro; m.mouse = mouse; m.clickme = new AudioClip("clic");
        });
        Host.Frame();
        Host.Point(g);
        Host.Frame();
        // Pointing at the object turns it from red to white, spins interro, shows the mouse object
        // and plays clic; pointing away restores red and undoes the rest within 0.1 s.
        Assert.Equal(Color.white, r.material.color);
        Assert.True(Playing(interro, "tourne") && mouse.activeSelf);
        Assert.Equal("clic", g.GetComponent<AudioSource>().lastPlayed.name);
        Host.Point(null);
        Host.Run(0.1f);
        Assert.Equal(Color.red, r.material.color);
        Assert.False(mouse.activeSelf || Playing(interro, "tourne"));
    }

    [Fact]
    public void ControleOnOff_F6PlacesControlF7RemovesIt()
    {
        GameObject centre = null;
        Host.Build(() =>
        {
            // The prefab is tagged Controle, so the copy placed by F6 is found by that tag and
            // must sit under centre at (3, 4, 5); after F7 nothing with the tag is found.
            var prefab = Host.Prefab("controle"); prefab.tag = "Controle";
            centre = Go("centre", 3, 4, 5);
            var c = Go("pilote").AddComponent<ControleOnOff>(); c.controle = prefab; c.centre = centre.transform;
        });
        Host.Key("f6");
        var placed = GameObject.FindWithTag("Controle");
        Assert.True(placed && placed.transform.parent == centre.transform && placed.transform.position == centre.transform.position);
        Host.Key("f7");
        Assert.False(GameObject.FindWithTag("Controle"));
    }

    [Fact]
    public void TimedDeletes_DestroyedAfterTimeUnlessSwitchedOn()
    {
        GameObject a = null, b = null, c = null;
        Host.Build(() =>
        {
            a = Go("ef"); var x = a.AddComponent<TimedDeleteef>(); x.switchOn = false; x.timeLine = 2f;
            b = Go("spell"); var y = b.AddComponent<TimedDeletSpells>(); y.switchOn = false; y.timeLine = 3f;
            c = Go("efOn"); c.AddComponent<TimedDeleteef>(); Go("spellOn").AddComponent<TimedDeletSpells>();
        });
        // With switchOn off and timeLine set to 2 and 3, a is gone at 2.1 s and b at 3.1 s, while
        // the two left at their defaults survive 13 s.
        Host.Run(2.1f);
        Assert.True(!a && b && c);
        Host.Run(1f);
        Assert.False(b);
        Host.Run(10f);
        Assert.True(c && GameObject.Find("spellOn"));
        // The m key destroys the TimedDeleteef object but not the TimedDeletSpells one.
        Host.Key("m");
        Assert.True(!c && GameObject.Find("spellOn"));
    }

    /// <summary>
    /// Gives the component's object an Animation and an AudioSource whose clip is named after it.
    /// It also fills arr with separate objects named name plus index, each with its own clip and a
    /// disabled MeshRenderer, so a renderer that gets switched on later can be detected.
    /// </summary>
    static T Fx<T>(string name, GameObject[] arr = null) where T : Component
    {
        var g = Go(name); Anim(g); g.AddComponent<AudioSource>().clip = new AudioClip(name);
        if (arr != null) for (int i = 0; i < arr.Length; i++) { arr[i] = Go(name + i); Anim(arr[i]); arr[i].AddComponent<AudioSource>().clip = new AudioClip(name + i); arr[i].AddComponent<MeshRenderer>().enabled = false; }
        return g.AddComponent<T>();
    }
    /// <summary>
    /// GetField returns null for an unknown public field, so a wrong name throws here.
    /// </summary>
    static void Set(object o, string field, object v) { o.GetType().GetField(field).SetValue(o, v); }

    [Fact]
    public void AnimationEvents_InstantEffectsPlayTheirClipsAndSounds()
    {
        var lights = new GameObject[6]; var mini = new GameObject[4]; var nuage = new GameObject[3]; var feux = new GameObject[2];
        GameObject suivant = null;
        Component[] fx = null;
        Host.Build(() =>
        {
            var sl = Fx<SignalLights>("feux", feux); sl.FirstSignal = feux[0]; sl.SecondSignal = feux[1];
            var na = Fx<NuageLancerAnim>("nuage", nuage); na.nuageExt = nuage[0]; na.nuageInt = nuage[1]; na.lumiere = nuage[2];
            var ns = Fx<NextStationSwitch>("station"); ns.suivant = suivant = Go("suivant"); Anim(suivant);
            fx = new Component[] { Fx<PlaySound>("son"), sl, na, ns, Fx<MiniLazerNLP1>("mini", mini), Fx<VaisseauLumiere>("vaisseau", lights),
                Fx<SwitchAterissRonde>("a"), Fx<SwitchAterissRondeAtk>("b"), Fx<SwitchDecolRonde>("c"), Fx<SwitchDecolRondeAtk>("d") };
            ((MiniLazerNLP1)fx[4]).miniL = mini; ((VaisseauLumiere)fx[5]).lumiere = lights;
        });
        Host.Frame();
        // All ten events are sent in the same frame; the two landing switches get Switch2, and the
        // two take-off switches get Switch.
        foreach (var (i, ev) in new[] { (0, "Son"), (1, "FeuOn"), (2, "NuageOn"), (3, "TourDeGarde"), (4, "MiniLazerN"), (5, "VaisseauLight"), (6, "Switch2"), (7, "Switch2"), (8, "Switch"), (9, "Switch") })
            fx[i].SendMessage(ev);
        Assert.True(fx[0].GetComponent<AudioSource>().isPlaying && feux.All(f => f.activeSelf));
        Assert.True(Playing(nuage[0], "NuageExtApparait") && Playing(nuage[1], "NuageIntApparait") && Playing(nuage[2], "LumiereOn"));
        Assert.True(Playing(suivant, "DecolageSurveil") && mini.All(m => Playing(m, "MiniLazerNP1")) && lights.All(l => Playing(l, "VaisseauLumiere")));
        Assert.True(Logged("LUMIEEEEEERREEEEEEE"));
        // Select pairs each clip with fx[6 + i], the four switch components in order.
        Assert.Equal(new[] { "AterissageSurveil", "RetourAttaque", "Surveillance", "SurveillanceAtk" }.Select((c, i) => Playing(fx[6 + i].gameObject, c)), new[] { true, true, true, true });
        // FeuOff deactivates both signal lights that FeuOn switched on.
        fx[1].SendMessage("FeuOff");
        Assert.DoesNotContain(feux, f => f.activeSelf);
    }

    [Fact]
    public void AnimationEvents_TimedSequencesKeepTheirOrder()
    {
        var lz = new GameObject[8]; var ecl = new GameObject[4]; var snd = new GameObject[4]; var ships = new GameObject[4];
        LazerNuage ln = null; InterventionSquad sq = null; AnimationChain ch = null; FinOperation fin = null;
        GameObject station = null, desact = null;
        // Item2 is the time at which an entry's lazerN starts LazerNP1 (2, 3 or 4 s), and Item3 is
        // when its lazer plays LazerP1 (17, 19 or 17 s); the type is dropped, and comp is filled
        // in during Build.
        var nuages = new[] { (typeof(Lazer2Nuage), 2f, 17f), (typeof(Lazer3Nuage), 3f, 19f), (typeof(Lazer4Nuage), 4f, 17f) }
            .Select(n => (comp: (Component)null, n.Item2, n.Item3, l: new GameObject[2])).ToArray();
        Host.Build(() =>
        {
            ln = Fx<LazerNuage>("lazer", lz); Fx<PlaySound>("snd", snd); Fx<PlaySound>("ecl", ecl);
            // snd[3] also serves as lazerB, which later plays the LazerB clip.
            ln.lazer = lz; ln.eclair = ecl; ln.NormalSound = snd[0]; ln.BigSound = snd[1]; ln.BlueSound = snd[2]; ln.lazerB = snd[3];
            for (int i = 0; i < 3; i++)
            {
                var c = Go("nuage" + i).AddComponent(new[] { typeof(Lazer2Nuage), typeof(Lazer3Nuage), typeof(Lazer4Nuage) }[i]);
                Fx<PlaySound>("l" + i, nuages[i].l); Set(c, "lazerN", nuages[i].l[0]); Set(c, "lazer", nuages[i].l[1]); nuages[i].comp = c;
            }
            sq = Fx<InterventionSquad>("squad", ships); sq.transform.position = new Vector3(7, 0, 0); sq.vaisseau = ships;
            ch = Fx<AnimationChain>("chain"); ch.anim1 = "Vol1"; ch.anim2 = "Vol2"; ch.anim4 = "Pause"; ch.anim6 = "Arret"; ch.tempStart = 5f; ch.temp2 = 2f;
            station = Go("station", 0, 0, 30); var rm = station.AddComponent<RetourMission>(); rm.vaisseau = Go("navette"); Anim(rm.vaisseau);
            desact = Go("desactivation");
            fin = Fx<FinOperation>("fin"); fin.vaisseau = new[] { station, station, station, station }; fin.desactivation = desact;
        });
        Host.Frame();
        // All events go out right after the first frame, so the absolute times checked below count
        // from the start of the clock.
        foreach (var (c, ev) in new (Component, string)[] { (ln, "Lazer"), (sq, "Intervention"), (fin, "FinOpe") }.Concat(nuages.Select(n => (n.comp, "LazerP1"))))
            c.SendMessage(ev);
        Host.Run(0.1f);
        // At 0.1 s the first laser and the normal sound play, but lz[4] has not started Lazer yet.
        Assert.True(Playing(lz[0], "LazerN") && snd[0].GetComponent<AudioSource>().isPlaying && !Playing(lz[4], "Lazer"));
        Assert.True(!desact.activeSelf && station.transform.Find("navette") != null);
        Host.Run(0.5f);
        // By 0.6 s the ships are children of the squad at local zero, with ships[3] playing
        // InterventionAtk4, and the navette plays RetourAttaque at the station's position.
        Assert.True(ships.All(s => s.transform.parent == sq.transform && s.transform.localPosition == Vector3.zero) && Playing(ships[3], "InterventionAtk4"));
        Assert.True(Playing(GameObject.Find("navette"), "RetourAttaque") && GameObject.Find("navette").transform.position == station.transform.position);
        foreach (var n in nuages.OrderBy(n => n.Item2))
        {
            // Runs to 0.1 s before each delay and checks the clip has not started, then 0.2 s
            // later checks that it plays with its sound; for Lazer3Nuage these checks fall at 2.9
            // s and 3.1 s.
            Host.Run(n.Item2 - Time.time - 0.1f); Assert.False(Playing(n.l[0], "LazerNP1"));
            Host.Run(0.2f); Assert.True(Playing(n.l[0], "LazerNP1") && n.l[0].GetComponent<AudioSource>().isPlaying);
        }
        // tempStart 5 has Vol1 playing by 5.1 s, and after Enchainement the chain reaches Pause
        // once temp2's 2 s have passed.
        Host.Run(5.1f - Time.time);
        Assert.True(Playing(ch.gameObject, "Vol1"));
        ch.SendMessage("Enchainement");
        Host.Run(2.1f);
        Assert.True(Playing(ch.gameObject, "Pause"));
        Host.Run(14.1f - Time.time);
        // At 14.1 s lasers 4 to 7 play Lazer together with the big sound.
        Assert.True(Playing(lz[4], "Lazer") && lz.Skip(4).All(l => Playing(l, "Lazer")) && snd[1].GetComponent<AudioSource>().isPlaying);
        Host.Run(16.9f - Time.time);
        Assert.DoesNotContain(nuages, n => Playing(n.l[1], "LazerP1"));
        Host.Run(0.4f);
        // At 17.3 s the two clouds timed at 17 s play LazerP1, and the one timed at 19 s does not
        // yet.
        Assert.Equal(new[] { true, false, true }, nuages.Select(n => Playing(n.l[1], "LazerP1")));
        Host.Run(45.2f - Time.time);
        // At 45.2 s lazerB plays LazerB, the blue sound plays and every eclair renderer is on; 7 s
        // later they are all off again.
        Assert.True(Playing(snd[3], "LazerB") && snd[2].GetComponent<AudioSource>().isPlaying && ecl.All(e => e.GetComponent<MeshRenderer>().enabled));
        Host.Run(7f);
        Assert.DoesNotContain(ecl, e => e.GetComponent<MeshRenderer>().enabled);
    }
}
