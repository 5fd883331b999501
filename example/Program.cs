// Plays the engine's part: reads commands, one a line, lays out scenes, feeds input and trigger
// contacts, runs the frames and prints what the game shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    /// <summary>
    /// The static constructor runs before Main, so the handler is hooked before the first command.
    /// Every scene change, including one the game starts itself, then prints the scene's name and
    /// lays out its objects.
    /// </summary>
    static Program()
    {
        SceneManager.activeSceneChanged += (old, now) =>
        {
            Console.WriteLine("scene: " + now.name);
            Scenes.LayOut(now.name);
        };
    }

    public static void Main()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void Execute(string line)
    {
        // The first word is the command, and the rest is its argument. For pref and axis, the
        // argument's last word is the value and the words before it are the name. For example,
        // "axis Horizontal 2 0.5" gives the name "Horizontal 2" and the value "0.5". A one-word
        // argument gives an empty name, and a bare command gives an empty name and value.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        string[] nameAndValue = argument.Split(' ');
        string name = string.Join(" ", nameAndValue.Take(nameAndValue.Length - 1));
        string value = nameAndValue.Last();
        // A case whose when-guard fails falls through to the next case that matches. So an unknown
        // scene, a wait or axis value that isn't a number, or a show of a missing name reaches
        // default and is printed as unknown.
        switch (words[0])
        {
            case "":
                break;
            case "scene" when Scenes.Has(argument):
                SceneManager.LoadScene(argument);
                break;
            // An integer value is stored as an int pref, and anything else as a string. For
            // example, "pref Stufe 2" sets the int 2, while "pref Stufe zwei" sets the string
            // "zwei".
            case "pref" when int.TryParse(value, out int number):
                PlayerPrefs.SetInt(name, number);
                break;
            case "pref":
                PlayerPrefs.SetString(name, value);
                break;
            // The invariant culture makes "0.5" parse the same under every system locale.
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Engine.Run(seconds);
                break;
            case "axis" when float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float axis):
                CrossPlatformInputManager.SetAxis(name, axis);
                break;
            case "press":
                // The whole argument is the button name, spaces included.
                CrossPlatformInputManager.SetButtonDown(argument);
                break;
            case "enter":
                // The player walks into the named trigger, and both sides get OnTriggerEnter. This
                // is how CharAni learns what a press of Submit talks with.
                Touch(argument, "Spieler", true);
                break;
            case "hit":
                // The player's sword strikes the named object, and only the struck object hears of
                // it.
                Touch(argument, "Spielerwaffe", false);
                break;
            case "show" when Scenes.Find(argument) != null:
                Show(Scenes.Find(argument));
                break;
            default:
                Console.WriteLine("unknown: " + line.Trim());
                break;
        }
    }

    /// <summary>
    /// The object tagged toucherTag touches the trigger of the object named name; both get
    /// OnTriggerEnter when both is set.
    /// </summary>
    static void Touch(string name, string toucherTag, bool both)
    {
        GameObject target = Scenes.Find(name);
        GameObject toucher = GameObject.FindGameObjectWithTag(toucherTag);
        // The touch fails with a message when the name finds nothing, the object is inactive, it
        // has no Collider, its collider is off, or no object carries the toucher's tag.
        Collider trigger = target == null || !target.activeInHierarchy ? null : target.GetComponent<Collider>();
        if (trigger == null || !trigger.enabled || toucher == null)
        {
            Console.WriteLine("no trigger to touch: " + name);
            return;
        }
        // The target is handed the toucher's collider, and for enter the toucher is then handed
        // the target's trigger.
        target.SendMessage("OnTriggerEnter", toucher.GetComponent<Collider>());
        if (both)
        {
            toucher.SendMessage("OnTriggerEnter", trigger);
        }
    }

    static void Show(GameObject g)
    {
        Console.WriteLine(g.name + ": " + (g.activeInHierarchy ? "active" : "inactive") + " at " + g.transform.position);
        // The checks are separate ifs rather than else-ifs, so a component that is of several of
        // these types prints one line for each.
        foreach (Component c in g.GetComponents<Component>())
        {
            if (c is Text text)
                Console.WriteLine("  text \"" + text.text.Replace("\n", " ") + "\"");
            if (c is Graphic graphic)
                Console.WriteLine("  alpha " + graphic.alpha.ToString("F2", CultureInfo.InvariantCulture));
            if (c is Slider slider)
                Console.WriteLine("  bar " + slider.value.ToString("F2", CultureInfo.InvariantCulture));
            if (c is Animator animator)
                Console.WriteLine("  animator " + animator.State.name + string.Concat(animator.bools.Select(p => " " + p.Key + "=" + p.Value))
                    + string.Concat(animator.ints.Select(p => " " + p.Key + "=" + p.Value)));
            if (c is Camera camera)
                Console.WriteLine("  camera " + (camera.enabled ? "on" : "off"));
            if (c is AudioSource audio)
                Console.WriteLine("  sound " + (audio.clip == null ? "none" : audio.clip.name) + (audio.isPlaying ? " playing" : " stopped"));
            if (c is Collider collider)
                Console.WriteLine("  trigger " + (collider.enabled ? "on" : "off"));
            if (c is Renderer renderer)
                Console.WriteLine("  shader " + renderer.material.shader.name);
            if (c is Gegner gegner)
                Console.WriteLine("  life " + gegner.leben);
            if (c is Interagieren talker)
                Console.WriteLine("  lines " + string.Join(" | ", talker.zeilenIndices.Select(i => talker.Texte() == null ? i.ToString() : talker.Texte()[i])));
        }
    }
}
