using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The player (tag "Spieler"): walks, strikes in a combo of three swings, and talks with what it
/// stands by or is made to talk with; the scene's story manager hears of talks and defeats.
/// </summary>
public class CharAni : MonoBehaviour
{
    public bool laufSperre;
    public int schlagNr;
    public float geschwindigkeit = 3f;
    public float schlagDauer = 0.5f;
    /// <summary>
    /// Seconds a line stays in the dialogue box after it is typed.
    /// </summary>
    public float zeilenPause = 1.5f;
    public CanvasAni dialog;
    public GameObject waffe;

    List<Gegner> gegner = new List<Gegner>();
    Interagieren naechste;
    bool schlaegt;
    bool redet;

    void Update()
    {
        if (redet)
        {
            return;
        }
        if (naechste != null && CrossPlatformInputManager.GetButtonDown("Submit"))
        {
            ForceTalk(naechste.gameObject);
            return;
        }
        if (CrossPlatformInputManager.GetButtonDown("Fire1") && !schlaegt)
        {
            StartCoroutine(Schlagen());
        }
        if (!laufSperre)
        {
            float h = CrossPlatformInputManager.GetAxis("Horizontal");
            float v = CrossPlatformInputManager.GetAxis("Vertical");
            transform.Translate(new Vector3(h, 0f, v) * geschwindigkeit * Time.deltaTime);
        }
    }

    /// <summary>
    /// The trigger the player walks into names what a press of "Submit" talks with.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Interagieren i = other.GetComponent<Interagieren>();
        if (i != null)
        {
            naechste = i;
        }
    }

    /// <summary>
    /// Each swing takes the next combo number, 1 to 3; the enemies engaged may block it until it ends.
    /// </summary>
    IEnumerator Schlagen()
    {
        schlaegt = true;
        schlagNr = schlagNr % 3 + 1;
        List<Gegner> ziele = new List<Gegner>(gegner);
        foreach (Gegner g in ziele)
        {
            g.StartBlock();
        }
        yield return new WaitForSeconds(schlagDauer);
        foreach (Gegner g in ziele)
        {
            g.EndBlock();
        }
        schlaegt = false;
    }

    public void AddGegner(Gegner g)
    {
        if (!gegner.Contains(g))
        {
            gegner.Add(g);
        }
        g.VonSpielerGeaddet();
    }

    public void RemoveGegner(Gegner g)
    {
        gegner.Remove(g);
    }

    public void GegnerBesiegt(GameObject g)
    {
        IStoryManager manager = StoryManager();
        if (manager != null)
        {
            manager.HatInteragiert(g);
        }
    }

    public void ForceTalk(GameObject g)
    {
        StartCoroutine(Reden(g));
    }

    /// <summary>
    /// Walking stays locked while g's lines are shown one after another.
    /// </summary>
    IEnumerator Reden(GameObject g)
    {
        redet = true;
        laufSperre = true;
        IStoryManager manager = StoryManager();
        if (manager != null)
        {
            manager.InteraktionBegonnen(g);
        }
        Interagieren partner = g.GetComponent<Interagieren>();
        foreach (int i in partner.zeilenIndices.ToArray())
        {
            string zeile = TextManager.FormatiereText(partner.Texte()[i]);
            dialog.Zeige(zeile);
            yield return new WaitForSeconds(zeile.Length * CanvasAni.textspeed + zeilenPause);
        }
        dialog.Schliesse();
        laufSperre = false;
        redet = false;
        if (manager != null)
        {
            manager.HatInteragiert(g);
        }
    }

    public void WaffeEinstecken()
    {
        waffe.SetActive(false);
    }

    /// <summary>
    /// The story manager sits on the player camera; a scene may have none.
    /// </summary>
    IStoryManager StoryManager()
    {
        GameObject cam = GameObject.FindGameObjectWithTag("Spielercam");
        return cam == null ? null : cam.GetComponent<IStoryManager>();
    }
}
