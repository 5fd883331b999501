using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Second tournament cutscene, the opening one: fade to black, switch to the tournament camera, the
/// king's lines 0-6 as the camera path's clips cam5-cam11 begin, then hand control back for the
/// first three fights. It shares the dialogue button of Cutscene3 on the same object.
/// </summary>
public class Cutscene2 : MonoBehaviour
{
    public RawImage fadeBild;
    Animator kingAni;
    TurnierCamAni TcamAni;
    Cutscene3 scene3;
    public Camera cam1;
    public Camera spielercam;

    /// <summary>
    /// Must be called before the talks, since it caches kingAni, TcamAni and scene3.
    /// </summary>
    public void Starte()
    {
        TcamAni = cam1.gameObject.GetComponent<TurnierCamAni>();
        kingAni = gameObject.GetComponent<Animator>();
        scene3 = gameObject.GetComponent<Cutscene3>();
        fadeBild.gameObject.SetActive(true);
        fadeBild.CrossFadeAlpha(0f, 0f, false);
        StartCoroutine(AnfangWarten());
    }

    IEnumerator AnfangWarten()
    {
        fadeBild.CrossFadeAlpha(1f, 2f, false);

        yield return new WaitForSeconds(2);
        cam1.enabled = true;
        spielercam.gameObject.GetComponent<CameraLook>().DisableKamera();
        // The camera path's clips cam5 to cam11 call the talks below.
        TcamAni.Starte2();
        yield return new WaitForSeconds(0.5f);
        fadeBild.CrossFadeAlpha(0f, 2f, false);
    }

    public void KingStartTalk()
    {
        StartCoroutine(scene3.FadeButton(true, .3f));
        Sprich(0, 1);
    }

    public void Talk2()
    {
        Sprich(1, 2);
    }

    public void Talk3()
    {
        Sprich(2, 3);
    }

    public void Talk4()
    {
        Sprich(3, 4);
    }

    public void Talk5()
    {
        Sprich(4, 1);
    }

    public void Talk6()
    {
        Sprich(5, 2);
    }

    public void WeibTeil()
    {
        Sprich(6, 3);
        StartCoroutine(Ende());
    }

    /// <summary>
    /// The king's talk poses 1-4 come before cutscene 3's talkModus 5.
    /// </summary>
    void Sprich(int zeile, int talkModus)
    {
        // Cutscene 3 plays cam10 again; when cutscene 2 was skipped, its talks stay silent.
        if (kingAni == null)
        {
            return;
        }
        kingAni.SetInteger("talkModus", talkModus);
        StartCoroutine(scene3.PrintText(TextManager.king[zeile]));
    }

    /// <summary>
    /// As Cutscene3.RitterTalk: the button fades after the last line, the cameras swap under full
    /// black, then the tournament manager goes on.
    /// </summary>
    IEnumerator Ende()
    {
        yield return new WaitForSeconds(7);
        StartCoroutine(scene3.FadeButton(false, .3f));
        yield return new WaitForSeconds(1);
        fadeBild.CrossFadeAlpha(1f, 2f, false);
        yield return new WaitForSeconds(3);
        fadeBild.CrossFadeAlpha(0f, 2f, false);
        spielercam.gameObject.GetComponent<CameraLook>().EnableKamera();
        cam1.enabled = false;
        spielercam.gameObject.GetComponent<TurnierManager>().Cutscene2Ende();
    }
}
