/*
 * Drives the game with text commands through Program.Execute, then checks scene objects, dialogue
 * line indices, PlayerPrefs values and the active scene's name. Until advances the frame loop in
 * short steps while a condition is false, so the tests wait for timed game events instead of
 * counting frames. Obj looks objects up through Scenes.Find, and Enemy, Kill, Lines and AfterTalk
 * build on it for fights and dialogue. PlayerPrefs is cleared before each test, and all tests but
 * one begin with a scene command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes through the engine stand-in's frame loop.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this clears the in-memory PlayerPrefs before
    /// every test; saved progress such as startScene or zahnradGegeben would otherwise reach the
    /// next test.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Execute(command);
        }
    }

    /// <summary>
    /// Scenes.Find also returns inactive objects: QuestRepairsTheGate reads Tor while it is
    /// inactive, which GameObject.Find would not return. For a name that is not there it gives
    /// null, as DungeonLinesFollowProgress checks.
    /// </summary>
    static GameObject Obj(string name)
    {
        return Scenes.Find(name);
    }

    /// <summary>
    /// Engine.Run turns each 0.1 s step into Math.Round(0.1 / 0.02) = 5 frames, so Until(c, 20f)
    /// takes about 200 steps at most. The check after the loop lets a condition met in the last
    /// step still count.
    /// </summary>
    static bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0f; t < seconds && !condition(); t += 0.1f)
        {
            Engine.Run(0.1f);
        }
        return condition();
    }

    /// <summary>
    /// A dialogue counts as open while the Dialogtext object is active.
    /// </summary>
    static bool Talking()
    {
        return Obj("Dialogtext").activeSelf;
    }

    /// <summary>
    /// Waits up to 20 s for a dialogue to open, then up to 30 s for it to close; a dialogue that
    /// never opens fails the first assert instead of passing through.
    /// </summary>
    static void AfterTalk()
    {
        Assert.True(Until(Talking, 20f));
        Assert.True(Until(() => !Talking(), 30f));
    }

    /// <summary>
    /// Kill relies on blockWahrscheinlichkeit being 0. With 100, as in
    /// EnemyTakesOneHitPerComboStepAndMayBlock, a hit leaves leben unchanged and sets the Geblockt
    /// clip.
    /// </summary>
    static Gegner Enemy(string name)
    {
        Gegner g = Obj(name).GetComponent<Gegner>();
        g.blockWahrscheinlichkeit = 0;
        return g;
    }

    /// <summary>
    /// Three rounds of one Fire1 press and one hit, 0.5 s apart, so each hit falls in a new combo
    /// step. A second hit in the same step does not count, and Skelett1 loses one leben a step,
    /// from 3 to 0 in three.
    /// </summary>
    static void Kill(string name)
    {
        Enemy(name);
        for (int i = 0; i < 3; i++)
        {
            Run("press Fire1", "wait 0.1", "hit " + name, "wait 0.5");
        }
    }

    /// <summary>
    /// Returns the component's own zeilenIndices list; the tests compare it with arrays to see
    /// which dialogue lines an object offers at the current progress.
    /// </summary>
    static List<int> Lines(string name)
    {
        return Obj(name).GetComponent<Interagieren>().zeilenIndices;
    }

    static bool SceneIs(string name)
    {
        return SceneManager.GetActiveScene().name == name;
    }

    [Fact]
    public void TutorialEndsInHaus()
    {
        Run("scene Training");
        AfterTalk();
        // Each input is followed by AfterTalk, so the next input is given only after the dialogue
        // it set off has closed.
        Run("axis Horizontal 2 1", "wait 0.1", "axis Horizontal 2 0");
        AfterTalk();
        Run("axis Horizontal 1", "wait 0.1", "axis Horizontal 0");
        AfterTalk();
        Run("press Fire1", "wait 0.1");
        AfterTalk();
        Run("press Fire2", "wait 0.1");
        AfterTalk();
        // The 0.1 s wait gives the newly active VaterKampf its first frames, where Awake and Start
        // run, before Kill hits it.
        Assert.True(Until(() => Obj("VaterKampf").activeSelf, 5f));
        Run("wait 0.1");
        Kill("VaterKampf");
        Assert.True(Until(() => Obj("Onkel_Npc").activeSelf, 15f));
        // The 120 s limit covers everything from the uncle's arrival to the switch to Haus.
        Assert.True(Until(() => SceneIs("Haus"), 120f));
        Assert.Equal("Haus", PlayerPrefs.GetString("startScene"));
    }

    [Fact]
    public void TutorialStepNotDoneInTimeIsRepeated()
    {
        Run("scene Training");
        AfterTalk();
        // After 11.5 s without input no dialogue is open yet. The one that follows repeats the
        // step: Vater's lines become 24 and 25, and the Horizontal input then moves them on to 26.
        Run("wait 11.5");
        Assert.False(Talking());
        AfterTalk();
        Assert.Equal(new[] { 24, 25 }, Lines("Vater"));
        Run("axis Horizontal 2 1", "wait 0.1", "axis Horizontal 2 0");
        Assert.Equal(new[] { 26 }, Lines("Vater"));
    }

    [Fact]
    public void QuestRepairsTheGate()
    {
        // Tor starts inactive. Talking to Torwache brings out Dieb1, Dieb2 and Zahnrad, and using
        // Zahnrad moves Torwache's lines to 7 and 8.
        Run("scene VorStadt", "wait 0.1");
        Assert.False(Obj("Tor").activeSelf);
        Run("enter Torwache", "press Submit");
        AfterTalk();
        Assert.True(Obj("Dieb1").activeSelf && Obj("Dieb2").activeSelf && Obj("Zahnrad").activeSelf);
        Run("enter Zahnrad", "press Submit");
        AfterTalk();
        Assert.Equal(new[] { 7, 8 }, Lines("Torwache"));
        Run("enter Torwache", "press Submit");
        AfterTalk();
        // PlayerPrefs is not cleared within a test, so the reload below keeps this progress,
        // zahnradGegeben = 1 included.
        Run("wait 5");
        Assert.True(Obj("Tor").activeSelf);
        Assert.False(Obj("Gitter").activeSelf || Obj("Torarbeiter").activeSelf || Obj("Frau").activeSelf);
        Assert.Equal(new[] { 23 }, Lines("Torwache"));
        Assert.Equal(1, PlayerPrefs.GetInt("zahnradGegeben"));

        // kommtVonStadt is a static flag and is set before the reload; the player then starts at x
        // = -9.12, compared to 2 decimal places.
        VorStadtManager.kommtVonStadt = true;
        Run("scene VorStadt", "wait 0.1");
        Assert.True(Obj("Tor").activeSelf);
        Assert.Equal(-9.12f, Obj("Spieler").transform.position.x, 2);
        Run("enter Tor", "press Submit");
        Assert.True(Until(() => SceneIs("Stadt"), 3f));
    }

    [Fact]
    public void TournamentEndsInGraveyard()
    {
        Run("scene Turnier", "wait 0.1");
        string[][] runden = { new[] { "Gegner1", "Gegner2", "Gegner3" }, new[] { "Gegner4" }, new[] { "Gegner5", "Gegner6", "Gegner7", "Gegner8" } };
        foreach (string[] runde in runden)
        {
            // A round starts only when every enemy in it is active with its Gegner enabled. The
            // extra 0.1 s gives them their first frames before Kill, as with VaterKampf.
            Assert.True(Until(() => runde.All(n => Obj(n).activeSelf && Obj(n).GetComponent<Gegner>().enabled), 60f));
            Run("wait 0.1");
            foreach (string n in runde)
            {
                Kill(n);
            }
        }
        Assert.True(Until(() => Obj("kingEnde").activeSelf, 30f));
        // FindGameObjectWithTag skips inactive objects, so null here means no active object is
        // tagged Zuschauer.
        Assert.Null(GameObject.FindGameObjectWithTag("Zuschauer"));
        Run("enter kingEnde", "press Submit");
        Assert.True(Until(() => SceneIs("Graveyard"), 30f));
        Assert.Equal("Graveyard", PlayerPrefs.GetString("startScene"));

        // A second start skips cutscene 2.
        Run("scene Turnier", "wait 0.1");
        // Gegner1 is already active after 0.1 s, where the first start needed Until.
        Assert.True(Obj("Gegner1").activeSelf);
    }

    [Fact]
    public void TournamentStagesStartOneAtATimeAndOnce()
    {
        Run("scene Turnier", "wait 0.1");
        // HatInteragiert is called directly, so stages advance without fights. Gegner3 and Gegner8
        // are each reported twice, the "once" of the test's name.
        TurnierManager m = Obj("Spielercam").GetComponent<TurnierManager>();
        Action<string[]> melde = namen => Array.ForEach(namen, n => m.HatInteragiert(Obj(n)));
        melde(new[] { "Gegner1", "Gegner2" });
        // Two of the first three enemies are not enough: 12 s later Ritter is still inactive.
        Run("wait 12");
        Assert.False(Obj("Ritter").activeSelf);
        melde(new[] { "Gegner3", "Gegner3" });
        Assert.True(Until(() => Obj("Ritter").activeSelf, 10f));
        Assert.True(Obj("WacheIdle").activeSelf);
        melde(new[] { "Gegner4" });
        Assert.True(Until(() => !Obj("WacheIdle").activeSelf, 5f));
        Assert.False(Obj("kingEnde").activeSelf);
        melde(new[] { "Gegner5", "Gegner6", "Gegner7", "Gegner8", "Gegner8" });
        Assert.True(Until(() => Obj("kingEnde").activeSelf, 10f));
        Run("wait 3");
        // Three seconds after kingEnde appears, King is at y = -10, compared to 2 decimal places.
        Assert.Equal(-10f, Obj("King").transform.position.y, 2);
    }

    [Fact]
    public void EnemyAttacksThenDiesDroppingAHeart()
    {
        Run("scene Training");
        AfterTalk();
        Obj("VaterKampf").SetActive(true);
        Gegner g = Enemy("VaterKampf");
        Run("wait 0.1");
        // Until polls every 0.1 s. When it first sees the weapon collider on, the animator must be
        // in schlagen and past 35 % of it.
        Assert.True(Until(() => g.waffeCol.enabled, 10f));
        AnimatorStateInfo swing = g.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        Assert.True(swing.IsName("schlagen") && swing.normalizedTime > 0.35f);
        Kill("VaterKampf");
        Assert.True(Until(() => Obj("VaterKampf") == null, 5f));
        Assert.NotNull(GameObject.Find("Herz(Clone)"));
        // The defeat is reported: the tutorial brings the uncle in.
        Assert.True(Until(() => Obj("Cam2").activeSelf, 5f));
    }

    [Fact]
    public void EnemyTakesOneHitPerComboStepAndMayBlock()
    {
        Run("scene Dungeon", "wait 0.1");
        Gegner g = Enemy("Skelett1");
        // Two hits after one press cost one leben, 3 → 2; a new press 0.5 s later allows one more
        // hit, 2 → 1.
        Run("press Fire1", "wait 0.1", "hit Skelett1", "hit Skelett1");
        Assert.Equal(2, g.leben);
        Run("wait 0.5", "press Fire1", "wait 0.1", "hit Skelett1");
        Assert.Equal(1, g.leben);

        // With blockWahrscheinlichkeit 100 the hit is blocked: leben stays 1 and the clip is
        // Geblockt. The next hit, 0.5 s later and with no new press, still takes the last leben.
        Obj("Spieler").transform.position = new Vector3(20f, 0f, 2f);
        g.blockWahrscheinlichkeit = 100;
        Run("wait 0.5", "press Fire1", "wait 0.1", "hit Skelett1");
        Assert.Equal(1, g.leben);
        Assert.Equal("Geblockt", g.GetComponent<AudioSource>().clip.name);
        Run("wait 0.5", "hit Skelett1");
        Assert.Equal(0, g.leben);
    }

    [Fact]
    public void PlayerWalksLooksStrikesAndTalks()
    {
        // One second of Vertical input brings the player to z = 3, compared to 1 decimal place.
        // With laufSperre set, the same input leaves z there, while the "axis Horizontal 2 1"
        // command still turns CameraLook.phi to 2.
        Run("scene Dungeon", "wait 0.1", "axis Vertical 1", "wait 1", "axis Vertical 0");
        CharAni spieler = Obj("Spieler").GetComponent<CharAni>();
        Assert.Equal(3f, spieler.transform.position.z, 1);
        spieler.laufSperre = true;
        Run("axis Vertical 1", "axis Horizontal 2 1", "wait 1", "axis Vertical 0", "axis Horizontal 2 0");
        Assert.Equal(3f, spieler.transform.position.z, 1);
        Assert.Equal(2f, Obj("Spielercam").GetComponent<CameraLook>().phi, 1);

        List<int> combo = new List<int>();
        // Presses 0.6 s apart give schlagNr 1, 2, 3, then 1 again, so the combo wraps after three
        // strikes.
        for (int i = 0; i < 4; i++)
        {
            Run("press Fire1", "wait 0.6");
            combo.Add(spieler.schlagNr);
        }
        Assert.Equal(new[] { 1, 2, 3, 1 }, combo);

        // Assert.StartsWith takes the expected start first, so the check is that the formatted
        // statist[60] line begins with the 8 to 10 characters shown half a second in: the line is
        // typed out over time.
        Run("enter Zauberer", "press Submit", "wait 0.5");
        string text = Obj("Dialogtext").GetComponent<Text>().text;
        Assert.InRange(text.Length, 8, 10);
        Assert.StartsWith(text, TextManager.FormatiereText(TextManager.statist[60]));
        spieler.WaffeEinstecken();
        Assert.False(Obj("Schwert").activeSelf);
    }

    [Fact]
    public void TextsAreReadWithThePlayersName()
    {
        // Spielername is set before the scene loads. The lines read after it carry the name:
        // statist[9] begins with it.
        Run("pref Spielername Ben", "scene Dungeon", "wait 0.1");
        Assert.Equal(new[] { 79, 43, 9, 4 }, new[] { TextManager.statist.Count, TextManager.vater.Count, TextManager.king.Count, TextManager.door.Count });
        Assert.StartsWith("Ben,", TextManager.statist[9]);
        // The break: "Good morning, Ben. Today" has 24 characters, and adding " your" would make
        // 29, over the limit of 26.
        Assert.Equal("Good morning, Ben. Today\nyour training begins.", TextManager.FormatiereText(TextManager.vater[24]));
    }

    [Fact]
    public void FormatiereTextWrapsAt26Characters()
    {
        // The 30-character word is longer than a line, so it is kept whole on a line of its own.
        // "aaaaaaaaaa bbbbbbbbbb cccc" is exactly 10 + 1 + 10 + 1 + 4 = 26 characters and stays on
        // one line; one more c makes 27 and moves that word down.
        string lang = new string('x', 30);
        Assert.Equal("ab\n" + lang + "\ncd", TextManager.FormatiereText("ab " + lang + " cd"));
        Assert.Equal("aaaaaaaaaa bbbbbbbbbb cccc", TextManager.FormatiereText("aaaaaaaaaa bbbbbbbbbb cccc"));
        Assert.Equal("aaaaaaaaaa bbbbbbbbbb\nccccc", TextManager.FormatiereText("aaaaaaaaaa bbbbbbbbbb ccccc"));
    }

    [Fact]
    public void DoorOpensWithTheKey()
    {
        // Prefs come before the scene command; DungeonLinesFollowProgress reloads the scene after
        // each pref change to see the lines move.
        Run("pref keys 1", "scene Dungeon", "wait 0.1");
        Assert.Equal(new[] { 3 }, Lines("Tuer"));
        Assert.Equal(new[] { 2 }, Lines("GrosseTuer"));
    }

    [Fact]
    public void DoorOpenedOrWithTheLargeKey()
    {
        Run("pref Tuer 1", "pref grosserKey 1", "scene Dungeon", "wait 0.1");
        Assert.Equal(new[] { 0 }, Lines("Tuer"));
        Assert.Equal(new[] { 3 }, Lines("GrosseTuer"));
    }

    [Fact]
    public void PrisonerIsRescuedOnceBothGuardsAreGone()
    {
        Run("scene Dungeon", "wait 0.1");
        BoxCollider trigger = Obj("Gefangener").GetComponent<BoxCollider>();
        // After one guard is killed and 3 s pass, Gefangener's trigger is still off. The second
        // kill turns it on, saves LaborGegnerTot and sets the animator's gerettet bool.
        Kill("Skelett1");
        Run("wait 3");
        Assert.False(trigger.enabled);
        Kill("Skelett2");
        Assert.True(Until(() => trigger.enabled, 5f));
        Assert.Equal(1, PlayerPrefs.GetInt("LaborGegnerTot"));
        Assert.True(Obj("Gefangener").GetComponent<Animator>().GetBool("gerettet"));
    }

    [Fact]
    public void DungeonLinesFollowProgress()
    {
        // Prefs pile up over the three loads because nothing clears them within a test. With
        // grosserKey and LaborGegnerTot set, Skelett1 is not found at all and the prisoner's
        // trigger is already on.
        Run("pref BuchErhalten 1", "scene Dungeon", "wait 0.1");
        Assert.Equal(new[] { 61 }, Lines("Zauberer"));
        Assert.Equal(new[] { 68, 69, 70, 71 }, Lines("Golem1"));
        Assert.Equal(new[] { 73, 74 }, Lines("Golem2"));
        Run("pref EisenErhalten 1", "scene Dungeon", "wait 0.1");
        Assert.Equal(new[] { 72 }, Lines("Golem1"));
        Assert.Equal(new[] { 75, 76, 77 }, Lines("Golem2"));
        Run("pref grosserKey 1", "pref LaborGegnerTot 1", "scene Dungeon", "wait 0.1");
        Assert.Equal(new[] { 78 }, Lines("Golem2"));
        Assert.Null(Obj("Skelett1"));
        Assert.True(Obj("Gefangener").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void TrapSpringsOnce()
    {
        Run("scene Dungeon", "wait 0.1", "enter Falle");
        Assert.True(Obj("FalleTuerL").GetComponent<Animator>().GetBool("open") && Obj("FalleTuerR").GetComponent<Animator>().GetBool("open"));
        Assert.True(Obj("FalleSkelett").activeSelf);
        // FalleSkelett is hidden by hand, so the second entry shows whether the trap would bring
        // it out again.
        Obj("FalleSkelett").SetActive(false);
        Run("enter Falle");
        Assert.False(Obj("FalleSkelett").activeSelf);
    }

    [Fact]
    public void LoadingScreenFillsThenSwitchesScene()
    {
        Run("scene VorStadt", "wait 0.1", "enter Door", "press Submit", "wait 0.5");
        Assert.True(Obj("Ladehintergrund").activeSelf && Obj("Ladebalken").activeSelf);
        Assert.InRange(Obj("Ladebalken").GetComponent<Slider>().value, 0.2f, 0.9f);
        Assert.True(Until(() => SceneIs("Haus"), 3f));
    }

    [Fact]
    public void LowGraphicsTurnsStandardShadersMobile()
    {
        foreach (string scene in new[] { "Training", "VorStadt", "Turnier" })
        {
            Run("pref Grafik 1", "scene " + scene, "wait 0.1");
            Assert.Equal("Mobile/Diffuse", Obj("Boden").GetComponent<Renderer>().material.shader.name);
            Run("pref Grafik 2", "scene " + scene, "wait 0.1");
            Assert.Equal("Standard", Obj("Boden").GetComponent<Renderer>().material.shader.name);
        }
    }
}
