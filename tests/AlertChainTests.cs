/*
 * Builds small scenes by hand for the score readers, the rotating clouds and the alert panel, then
 * checks the static scores and flags, the tags, the animations and the log lines they produce as
 * simulated time passes. Each instance writes its Magnitude files into its own temporary
 * directory, which Dispose deletes. The constructor zeroes the static scores and alert flags
 * because static values outlive a test instance. Scenes are built inside Host.Build with helpers
 * imported statically from Part001Tests, and public fields of components are filled by reflection
 * from their names.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Part001Tests;

[Collection("engine")]
public class AlertChainTests : IDisposable
{
    /// <summary>
    /// A new Guid for each instance keeps each test's files apart from those of any other run.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "magnitudes-" + Guid.NewGuid().ToString("N"));

    public AlertChainTests()
    {
        Host.Reset(); Host.Echo = false;
        Directory.CreateDirectory(dir);
        CentraliseurNoir.score1 = CentraliseurNoir.score2 = CentraliseurNoir.score3 = CentraliseurNoir.score4 = CentraliseurNoir.score5 = CentraliseurNoir.megaScore = 0f;
        AlertCentralisor.alerte = AlertCentralisor.busy = AlertCentralisor.vigilance = false;
    }
    public void Dispose() { Directory.Delete(dir, true); }

    /// <summary>
    /// A null text writes no file, which is how a test leaves a reader's file missing.
    /// </summary>
    void Write(int n, string text) { if (text != null) File.WriteAllText(Path.Combine(dir, "Magnitude" + n + ".txt"), text); }
    /// <summary>
    /// Adds one score component per text. The type is looked up by name (Score1, Score2 and so on)
    /// in Score1's assembly, and its public fileName and centraliseurNoir fields are set by
    /// reflection to that text's file and the shared centre object.
    /// </summary>
    GameObject Scores(params string[] texts)
    {
        var centre = Go("centraliseurNoir");
        centre.AddComponent<CentraliseurNoir>();
        for (int n = 1; n <= texts.Length; n++)
        {
            Write(n, texts[n - 1]);
            var s = Go("score" + n).AddComponent(typeof(Score1).Assembly.GetType("Score" + n));
            s.GetType().GetField("fileName").SetValue(s, Path.Combine(dir, "Magnitude" + n + ".txt"));
            s.GetType().GetField("centraliseurNoir").SetValue(s, centre);
        }
        return centre;
    }

    [Fact]
    public void Scores_ReadEvery10s_OutOfRangeIsZero_MegaScoreSumsEvery15s()
    {
        // Worked case: 12 and -1 fall outside the accepted range, so each reads as 0 and logs the
        // norm message, and the mega score is 3 + 4.5 + 2 = 9.5. Rewriting file 1 to 10 shows
        // after 10.1 s, yet the mega score stays 9.5 until its 15 s sum, then becomes 10 + 4.5 + 2
        // = 16.5.
        Host.Build(() => Scores("3", "12", "-1", "4.5", "2"));
        Host.Frame();
        Assert.Equal(new[] { 3f, 0f, 0f, 4.5f, 2f }, new[] { CentraliseurNoir.score1, CentraliseurNoir.score2, CentraliseurNoir.score3, CentraliseurNoir.score4, CentraliseurNoir.score5 });
        Assert.Equal(9.5f, CentraliseurNoir.megaScore);
        Assert.Equal(2, Host.Log.Count(l => l == "le code était différent des normes et a été transformé en 0.0"));
        Write(1, "10");
        Host.Run(10.1f);
        Assert.Equal(10f, CentraliseurNoir.score1);
        Assert.Equal(9.5f, CentraliseurNoir.megaScore);
        Host.Run(5f);
        Assert.Equal(16.5f, CentraliseurNoir.megaScore);
    }

    [Fact]
    public void Scores_MalformedOrEmptyFileIsZeroAndRefreshes_MissingFileLogsErrorAndStops()
    {
        // "abc" and the empty file both read as 0 with the norm message, while the null second
        // text leaves Magnitude2.txt absent and logs a FileNotFoundException. After the files are
        // rewritten and 20 s pass, readers 1 and 3 pick up 5 and 2, but reader 2 stays at 0
        // despite its new file.
        Host.Build(() => Scores("abc", null, ""));
        Host.Frame();
        Assert.Equal(2, Host.Log.Count(l => l == "le code était différent des normes et a été transformé en 0.0"));
        Assert.Contains(Host.Log, l => l.StartsWith("Exception: System.IO.FileNotFoundException"));
        Write(1, "5"); Write(2, "6"); Write(3, "2");
        Host.Run(20f);
        Assert.Equal(new[] { 5f, 0f, 2f }, new[] { CentraliseurNoir.score1, CentraliseurNoir.score2, CentraliseurNoir.score3 });
    }

    [Fact]
    public void NuageIA_TurnsThenFormalisesFromMegaScore_AndEnablesTheNext()
    {
        GameObject c1 = null, c2 = null, f1 = null, f2 = null, pre = null;
        // The two clouds pass control to each other through suivant, and only the first starts
        // enabled; all five scores are 4.
        Host.Build(() =>
        {
            var centre = Scores("4", "4", "4", "4", "4");
            pre = Go("preformel"); Anim(pre);
            f1 = Go("formel1"); f1.SetActive(false); f2 = Go("formel2"); f2.SetActive(false);
            c1 = Go("nuage1"); c2 = Go("nuage2");
            foreach (var (c, f, next) in new[] { (c1, f1, c2), (c2, f2, c1) })
            {
                var ia = c.AddComponent<NuageIA>(); ia.formalisation = f; ia.preformel = pre; ia.suivant = next; ia.centraliseurNoir = centre;
                ia.enabled = c == c1;
            }
        });
        Host.Run(1f);
        Assert.NotEqual(Quaternion.identity, c1.transform.rotation);
        Assert.Equal(Quaternion.identity, c2.transform.rotation);
        // At 25.2 s in all, the first cloud must have activated formel1 at a scale of 20000,
        // started Lancement on preformel, disabled itself and enabled the second cloud.
        Host.Run(24.2f);
        Assert.True(f1.activeSelf && f1.transform.localScale == new Vector3(20000, 20000, 20000) && Playing(pre, "Lancement"));
        Assert.True(!c1.GetComponent<NuageIA>().enabled && c2.GetComponent<NuageIA>().enabled && Host.Log.Contains("Nuage de Classe 2"));
        // With f10 held, the second cloud must not formalise within 26 s and must log that it
        // keeps turning with unchanged scores; the key is released afterwards.
        Host.Hold("f10", true);
        Host.Run(26f);
        Assert.False(f2.activeSelf);
        Assert.Contains("la rotation continue, les scores sont identiques", Host.Log);
        Host.Hold("f10", false);
    }

    /// <summary>
    /// Sixteen names, OnIndicator1 and OffIndicator1 up to OffIndicator8, each matching a public
    /// field of AlertCentralisor.
    /// </summary>
    static readonly string[] Indicators = Enumerable.Range(1, 8).SelectMany(i => new[] { "OnIndicator" + i, "OffIndicator" + i }).ToArray();
    (AlertCentralisor, GameObject cloud, GameObject[] ships) AlertScene(float preclasse)
    {
        AlertCentralisor ac = null; GameObject cloud = null; GameObject[] ships = null;
        Host.Build(() =>
        {
            ac = Go("panneau").AddComponent<AlertCentralisor>();
            foreach (var n in Indicators) { var g = Go(n); Anim(g); typeof(AlertCentralisor).GetField(n).SetValue(ac, g); }
            ships = Enumerable.Range(1, 4).Select(i => { var s = Go("vaisseau" + i, i * 5); Anim(s); typeof(AlertCentralisor).GetField("vaisseau" + i).SetValue(ac, s.transform); return s; }).ToArray();
            var zone = Go("vigilance"); zone.AddComponent<BoxCollider>().isTrigger = true; zone.AddComponent<Vigilance>();
            Go("reset").AddComponent<AlertReset>();
            var formel = Go("formel"); formel.transform.localScale = Vector3.one * preclasse * 5000f;
            cloud = Go("nuage", 0, 0, 40); cloud.tag = "Nuage"; cloud.AddComponent<BoxCollider>(); cloud.AddComponent<Rigidbody>().isKinematic = true;
            cloud.AddComponent<GetClass>().cible = formel;
        });
        return (ac, cloud, ships);
    }
    /// <summary>
    /// True when every On indicator plays the named clip and every Off indicator plays the other
    /// one; for example, Panel("OFF") wants OnIndicator1 on OFF and OffIndicator1 on ON.
    /// </summary>
    static bool Panel(string on) { return Indicators.All(n => Playing(GameObject.Find(n), n.StartsWith("On") ? on : on == "ON" ? "OFF" : "ON")); }

    [Fact]
    public void AlertChain_CloudEntering_RaisesAlertSendsShips_IdleAfter70s()
    {
        var (ac, cloud, ships) = AlertScene(5f);
        GameObject.Find("reset").SendMessage("Desactivation");
        Host.Frame();
        Assert.True(Panel("OFF"));
        // An untagged body with a collider and a Rigidbody entering the zone must not raise the
        // alert.
        var other = Go("oiseau", 0, 0, 40); other.AddComponent<BoxCollider>(); other.AddComponent<Rigidbody>();
        other.transform.position = Vector3.zero;
        Host.Frame();
        Assert.False(AlertCentralisor.alerte);
        cloud.transform.position = Vector3.zero;
        Host.Frame();
        Assert.True(Host.Log.Contains("Nuage detecte, ALERTE!!!!") && Panel("ON"));
        Host.Run(0.5f);
        // A preclasse of 5 gives class 1: the cloud is retagged Mutant and all four ships are
        // parented to it at its position.
        Assert.Equal(1, ac.classe);
        Assert.Equal("Mutant", cloud.tag);
        Assert.True(ships.All(s => s.transform.parent == cloud.transform && s.transform.position == cloud.transform.position));
        Assert.True(Playing(ships[0], "InterventionAtk") && Playing(ships[3], "InterventionAtk4"));
        // 70 s later the tag must be back to Nuage and the panel switched off.
        Host.Run(70f);
        Assert.Equal("Nuage", cloud.tag);
        Assert.True(Panel("OFF") && Host.Log.Contains("Fin de l'intervention"));
    }

    [Fact]
    public void AlertChain_ClassBandsFromCloudScale()
    {
        // Preclasse to class: 0.5 gives 0, 5 gives 1, 15 gives 2, 30 gives 3, 50 gives 4 and 60
        // gives 0. Class 0 sends no ships and tags the cloud Cible instead of Mutant.
        foreach (var (v, classe) in new[] { (0.5f, 0), (5f, 1), (15f, 2), (30f, 3), (50f, 4), (60f, 0) })
        {
            // Each band gets a fresh engine and cleared alert flags, as the constructor gives the
            // first band.
            Host.Reset();
            AlertCentralisor.alerte = AlertCentralisor.busy = AlertCentralisor.vigilance = false;
            var (ac, cloud, ships) = AlertScene(v);
            cloud.transform.position = Vector3.zero;
            Host.Run(0.5f);
            Assert.Equal(classe, ac.classe);
            Assert.Equal(classe > 0, ships[0].transform.parent == cloud.transform);
            Assert.Equal(classe > 0 ? "Mutant" : "Cible", cloud.tag);
        }
    }
}
