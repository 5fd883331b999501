// Plays the engine's part: lays out the objects of a scene, as the scene files would, with the
// names and tags the game's scripts look up.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Maps each name to the object last laid out under it; a later object with the same name
    /// replaces the earlier entry. Because objects are kept here whether active or not, Find can
    /// reach inactive ones.
    /// </summary>
    static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// These keys are the only scene names that Has accepts and that the scene command will load.
    /// Each action builds one scene.
    /// </summary>
    static readonly Dictionary<string, Action> layouts = new Dictionary<string, Action>
    {
        ["Training"] = Training,
        ["VorStadt"] = VorStadt,
        ["Turnier"] = Turnier,
        ["Dungeon"] = Dungeon,
    };
    /// <summary>
    /// Common sets these three for the current layout. A layout must call Common before it adds a
    /// manager to cam, reads fade, or makes an Enemy, which takes herz.
    /// </summary>
    static GameObject cam, fade, herz;

    public static bool Has(string scene)
    {
        return layouts.ContainsKey(scene);
    }

    /// <summary>
    /// An object of the scene by name, inactive ones included; else an active one made since.
    /// </summary>
    public static GameObject Find(string name)
    {
        // A registered entry that compares equal to null, or a name that was never registered,
        // falls back to GameObject.Find.
        return objects.TryGetValue(name, out GameObject g) && g != null ? g : GameObject.Find(name);
    }

    public static void LayOut(string scene)
    {
        // The registry is emptied on every scene change. For a scene without a layout it stays
        // empty, so Find then relies on GameObject.Find alone.
        objects.Clear();
        if (Has(scene))
        {
            layouts[scene]();
        }
    }

    /// <summary>
    /// Every object stands at height 0. It is parented before SetActive and registered even when
    /// inactive, so a story script can later switch it on and the show command can still find it by
    /// name.
    /// </summary>
    static GameObject Obj(string name, float x = 0f, float z = 0f, string tag = "Untagged", bool active = true, GameObject parent = null)
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, 0f, z);
        if (parent != null)
        {
            g.transform.parent = parent.transform;
        }
        g.SetActive(active);
        objects[name] = g;
        return g;
    }

    /// <summary>
    /// What every scene holds: the player with its sword, the dialogue box, the player camera, the
    /// loading screen, the text manager, the fade image, a renderer and the heart that enemies drop.
    /// </summary>
    static void Common(float x, float z)
    {
        // The player stands at (x, 0, z). Its sword carries the Spielerwaffe tag that the hit
        // command touches with.
        GameObject spieler = Obj("Spieler", x, z, "Spieler");
        spieler.AddComponent<BoxCollider>();
        CharAni charAni = spieler.AddComponent<CharAni>();
        charAni.waffe = Obj("Schwert", x, z, "Spielerwaffe", parent: spieler);
        charAni.waffe.AddComponent<BoxCollider>();
        GameObject dialog = Obj("Dialog");
        charAni.dialog = dialog.AddComponent<CanvasAni>();
        // The text object starts inactive; CanvasAni.Zeige switches it on when a line is shown.
        charAni.dialog.text = Obj("Dialogtext", active: false, parent: dialog).AddComponent<Text>();
        // The camera carries the Spielercam tag that CharAni uses to find the scene's story
        // manager. It is placed 4 units behind the player on z.
        cam = Obj("Spielercam", x, z - 4f, "Spielercam");
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        GameObject lade = Obj("Ladescreen");
        Ladescreen ladescreen = lade.AddComponent<Ladescreen>();
        ladescreen.hintergrund = Obj("Ladehintergrund", active: false, parent: lade);
        ladescreen.hintergrund.AddComponent<RawImage>();
        ladescreen.slider = Obj("Ladebalken", active: false, parent: lade).AddComponent<Slider>();
        // CameraLook.LadeScene passes scene loads on to this loading screen.
        cam.AddComponent<CameraLook>().ladescreen = ladescreen;
        Obj("TextManager").AddComponent<TextManager>();
        fade = Obj("Fade", active: false);
        fade.AddComponent<RawImage>();
        // The floor gets a material with the Standard shader, so showing Boden prints a shader
        // name.
        Obj("Boden").AddComponent<Renderer>().material = new Material { shader = Shader.Find("Standard") };
        // There is one inactive heart per scene, and Enemy hands it to every enemy in that scene.
        herz = Obj("Herz", active: false);
    }

    /// <summary>
    /// The collider lets enter and hit reach the talker. The given numbers become its line indices;
    /// for example, 24, 25 with TextListe.Vater makes CharAni show TextManager.vater[24] and then
    /// [25]. With no numbers the list is empty, and a talk shows no lines.
    /// </summary>
    static T Talker<T>(string name, float x, float z, Interagieren.TextListe liste, params int[] zeilen) where T : Interagieren, new()
    {
        GameObject g = Obj(name, x, z);
        g.AddComponent<BoxCollider>();
        T talker = g.AddComponent<T>();
        talker.liste = liste;
        talker.zeilenIndices = zeilen.ToList();
        return talker;
    }

    /// <summary>
    /// An enemy with its animator states, four sounds (three hits, one block), its weapon and its
    /// middle, where the heart drops.
    /// </summary>
    static GameObject Enemy(string name, float x, float z, bool active = true)
    {
        // Enemies are tagged Gegner. An inactive enemy still gets all its parts, ready for a
        // manager to switch it on.
        GameObject g = Obj(name, x, z, "Gegner", active);
        g.AddComponent<BoxCollider>();
        g.AddComponent<AudioSource>();
        // The stub Animator enters the first listed state whose bool is true, so this order sets
        // the priority: tot before getroffen before blocken before schlagen before laufen. While
        // laufen plays, the enemy moves 2 units a second along its own z axis.
        g.AddComponent<Animator>().states = new List<AnimatorState>
        {
            new AnimatorState { name = "tot", length = 2f, behaviours = { new GegnerDeath() } },
            new AnimatorState { name = "getroffen", length = 0.5f, behaviours = { new GegnerGetHit() } },
            new AnimatorState { name = "blocken", length = 0.5f },
            new AnimatorState { name = "schlagen", length = 1f, behaviours = { new SchlagenGegner() } },
            new AnimatorState { name = "laufen", length = 0.2f, motion = new Vector3(0f, 0f, 2f) },
        };
        Gegner gegner = g.AddComponent<Gegner>();
        gegner.leben = 3;
        // The clip order matters: the three hit sounds come first, and the block sound is index 3.
        gegner.clips = new[] { "Treffer1", "Treffer2", "Treffer3", "Geblockt" }.Select(n => new AudioClip { name = n }).ToArray();
        // The weapon and middle are named after the enemy, for example Dieb1Waffe and Dieb1Mitte,
        // so show can reach each enemy's parts.
        gegner.waffeCol = Obj(name + "Waffe", x, z, "Gegnerwaffe", parent: g).AddComponent<BoxCollider>();
        gegner.mitte = Obj(name + "Mitte", x, z, parent: g);
        gegner.herz = herz;
        return g;
    }

    static void Training()
    {
        // The player starts at (76.29, -70), with the father 2 units ahead on z.
        Common(76.29f, -70f);
        TrainingManager m = cam.AddComponent<TrainingManager>();
        m.fadeBild = fade.GetComponent<RawImage>();
        m.vater = Talker<StehendInteragieren>("Vater", 76.29f, -68f, Interagieren.TextListe.Vater, 24, 25);
        m.vaterKampf = Enemy("VaterKampf", 80f, -66.75f, false);
        m.laufOnkel = Obj("LaufOnkel", 90f, -60f, active: false);
        m.cam2 = Obj("Cam2", active: false);
        m.cam2.AddComponent<Camera>();
        m.cam3 = Obj("Cam3", active: false);
        m.cam3.AddComponent<Camera>();
        m.onkel = Talker<StehendInteragieren>("Onkel_Npc", 78f, -65f, Interagieren.TextListe.Vater, 33, 34, 35, 36, 37).gameObject;
        m.onkel.SetActive(false);
    }

    static void VorStadt()
    {
        Common(0f, 0f);
        VorStadtManager m = cam.AddComponent<VorStadtManager>();
        m.fadeBild = fade.GetComponent<RawImage>();
        m.dieb1 = Enemy("Dieb1", 20f, 20f, false);
        m.dieb2 = Enemy("Dieb2", 22f, 20f, false);
        m.zahnrad = Talker<Interagieren>("Zahnrad", 21f, 22f, Interagieren.TextListe.Statist, 11).gameObject;
        m.zahnrad.SetActive(false);
        m.torWache = Talker<StehendInteragieren>("Torwache", -8f, 20f, Interagieren.TextListe.Statist, 5, 6).gameObject;
        m.torArbeiter = Obj("Torarbeiter", -10f, 20f);
        m.frau = Talker<StehendInteragieren>("Frau", -6f, 18f, Interagieren.TextListe.Statist, 9, 10).gameObject;
        m.tor = Talker<Interagieren>("Tor", -9f, 23f, Interagieren.TextListe.Statist).gameObject;
        m.tor.SetActive(false);
        m.gitter = Obj("Gitter", -9f, 23f);
        // The door has a talker, but no manager field holds it; only its name reaches it.
        Talker<Interagieren>("Door", 0f, -5f, Interagieren.TextListe.Statist);
    }

    /// <summary>
    /// The king carries the three cutscenes; the tournament camera's path is the clips cam1-cam14.
    /// </summary>
    static void Turnier()
    {
        Common(0f, 0f);
        TurnierManager m = cam.AddComponent<TurnierManager>();
        // Each row gives the x and z of Gegner1 to Gegner8 in turn.
        float[,] platz = { { 4f, 6f }, { 0f, 7f }, { -4f, 6f }, { -28f, 14f }, { -34f, 7.7f }, { -22f, 7.7f }, { -28f, 1.7f }, { -32f, 12f } };
        // Only i below 3 is active, so Gegner1-3 start in the arena. For example, i = 3 makes
        // Gegner4 at (-28, 14), inactive.
        m.gegner = Enumerable.Range(0, 8).Select(i => Enemy("Gegner" + (i + 1), platz[i, 0], platz[i, 1], i < 3)).ToArray();
        m.gegnerUnbewaffnet = Enumerable.Range(1, 3).Select(i => Obj("Unbewaffnet" + i)).ToArray();
        m.kingEnde = Talker<StehendInteragieren>("kingEnde", -28f, 10f, Interagieren.TextListe.Statist, 51, 52).gameObject;
        m.kingEnde.SetActive(false);
        m.bodyguardEnde = Obj("BodyguardEnde", active: false);
        m.bodyguard = Obj("Bodyguard");
        m.lieder = Obj("Lieder").AddComponent<AudioSource>();
        m.kampfLied = new AudioClip { name = "Kampflied" };
        m.kampfLied2 = new AudioClip { name = "Kampflied2" };
        m.turnierLied = new AudioClip { name = "Turnierlied" };
        Obj("Zuschauer1", tag: "Zuschauer").AddComponent<BoxCollider>();
        Obj("Zuschauer2", tag: "Zuschauer").AddComponent<BoxCollider>();

        GameObject turnierCam = Obj("TurnierCam");
        Camera cam1 = turnierCam.AddComponent<Camera>();
        cam1.enabled = false;
        Animation pfad = turnierCam.AddComponent<Animation>();
        for (int i = 1; i <= 14; i++)
        {
            // Clips cam1-cam4 last 2 seconds each and cam5-cam14 last 4 seconds each.
            pfad.clips["cam" + i] = i < 5 ? 2f : 4f;
        }
        GameObject button = Obj("DialogButton", active: false);
        button.AddComponent<Image>();
        Text buttonText = Obj("DialogButtonText", parent: button).AddComponent<Text>();

        GameObject king = Obj("King", 0f, 20f);
        // The king's Animator has no states, so it stays in its default state while the talkModus
        // ints set by the cutscenes collect as parameters.
        king.AddComponent<Animator>();
        // All three cutscenes sit on one object because Cutscene2 fetches Cutscene3 with
        // GetComponent on its own object.
        Cutscene2 c2 = m.scene2 = king.AddComponent<Cutscene2>();
        Cutscene3 c3 = m.scene3 = king.AddComponent<Cutscene3>();
        Cutscene4 c4 = m.scene4 = king.AddComponent<Cutscene4>();
        c2.fadeBild = c3.fadeBild = c4.fadeBild = fade.GetComponent<RawImage>();
        c2.cam1 = c3.cam1 = c4.cam1 = cam1;
        c2.spielercam = c3.spielercam = c4.spielercam = cam.GetComponent<Camera>();
        // Cutscene3 and Cutscene4 share one dialogue button and text, and the button starts
        // inactive.
        c3.btn = c4.btn = button.AddComponent<Button>();
        c3.btnText = c4.btnText = buttonText;
        c3.ritter = Obj("Ritter", 0f, 15f, active: false);
        Animator ritterAni = c3.ritter.AddComponent<Animator>();
        ritterAni.defaultState = "talk2";
        ritterAni.states.Add(new AnimatorState { name = "gehen", length = 5f, motion = new Vector3(0f, 0f, 1f) });
        // In this layout the knight enters gehen at once. It moves 1 unit a second along its z
        // axis until its 5-second clip has played, then falls back to talk2, its default.
        ritterAni.Play("gehen");
        c4.guardIdle = Obj("WacheIdle", 3f, 20f);
        c4.guardSkeleton = Obj("Skelettwache", 3f, 20f, active: false);

        // This component must sit on the tournament camera's object, since Cutscene2.Starte
        // fetches it from cam1's object.
        TurnierCamAni camAni = turnierCam.AddComponent<TurnierCamAni>();
        camAni.cut2 = c2;
        camAni.cut3 = c3;
        camAni.cut4 = c4;
    }

    /// <summary>
    /// The dungeon has no story manager: two doors, a prisoner guarded by two skeletons, the wizard,
    /// two golems and a trap.
    /// </summary>
    static void Dungeon()
    {
        Common(0f, 0f);
        Talker<StehendInteragieren>("Tuer", 0f, 10f, Interagieren.TextListe.Door, 1).gameObject.AddComponent<DoorLogik>();
        Talker<StehendInteragieren>("GrosseTuer", 0f, 30f, Interagieren.TextListe.Door, 2).gameObject.AddComponent<DoorLogik>();
        GameObject gefangener = Talker<StehendInteragieren>("Gefangener", 20f, 0f, Interagieren.TextListe.Statist, 63, 64).gameObject;
        gefangener.AddComponent<Animator>();
        DungeonNpc npc = gefangener.AddComponent<DungeonNpc>();
        // The prisoner is marked as guarded; the two active skeletons are its guards.
        npc.gegnerVorhanden = true;
        npc.gegner1 = Enemy("Skelett1", 25f, 2f);
        npc.gegner2 = Enemy("Skelett2", 25f, -2f);
        Talker<StehendInteragieren>("Zauberer", -20f, 0f, Interagieren.TextListe.Statist, 60, 61, 62).gameObject.AddComponent<DungeonNpc>();
        Talker<StehendInteragieren>("Golem1", -10f, 20f, Interagieren.TextListe.Statist, 65).gameObject.AddComponent<DungeonNpc>();
        Talker<StehendInteragieren>("Golem2", 10f, 20f, Interagieren.TextListe.Statist, 66).gameObject.AddComponent<DungeonNpc>();
        TrapLogik trap = Obj("Falle", 0f, -20f).AddComponent<TrapLogik>();
        // The trap's collider lets an enter command reach TrapLogik. Its skeleton starts inactive.
        trap.gameObject.AddComponent<BoxCollider>();
        trap.doorL = Obj("FalleTuerL", -2f, -22f).AddComponent<Animator>();
        trap.doorR = Obj("FalleTuerR", 2f, -22f).AddComponent<Animator>();
        trap.skeleton = Obj("FalleSkelett", 0f, -24f, active: false);
    }
}
