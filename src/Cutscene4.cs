/*
 * Plays the fourth cutscene. After a fade to black, the view moves from the player camera to cam1,
 * TurnierCamAni.Starte4 runs its clips, the king animator gets talkModus 6, and the king's line
 * shows for 5 seconds. When TurnierCamAni calls SkeletSpawn, the king switches to talkModus 7 and
 * guardSkeleton appears. TurnierManager.WechselKampflied is called, and SkeletAuftritt passes on
 * to TurnierManager.Scene4Ende behind black. Handing the view back to the player camera happens in
 * the public coroutine Ende, not in this sequence. Starte must run first, because the later steps
 * use the components it caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Cutscene4 : MonoBehaviour
{
    public Button btn;
    public Text btnText;
    public RawImage fadeBild;
    Animator kingAni;
    TurnierCamAni TcamAni;
    public Camera cam1;
    public Camera spielercam;
    /// <summary>
    /// Deactivated when the cutscene starts; SkeletSpawn later activates guardSkeleton.
    /// </summary>
    public GameObject guardIdle;
    public GameObject guardSkeleton;

    void Start()
    {
    }

    public void Starte()
    {
        TcamAni = cam1.gameObject.GetComponent<TurnierCamAni>();
        kingAni = gameObject.GetComponent<Animator>();
        fadeBild.gameObject.SetActive(true);
        // Makes the overlay transparent instantly, so the following 2-second fade starts from
        // clear.
        fadeBild.CrossFadeAlpha(0f, 0f, false);
        guardIdle.gameObject.SetActive(false);
        StartCoroutine(AnfangWarten());
    }

    IEnumerator AnfangWarten()
    {
        fadeBild.CrossFadeAlpha(1f, 2f, false);

        // Cameras are swapped only once the overlay is fully black.
        yield return new WaitForSeconds(2);
        cam1.enabled = true;
        spielercam.gameObject.GetComponent<CameraLook>().DisableKamera();
        TcamAni.Starte4();
        // The two 0.25 s waits place the king's talkModus change between the start of the camera
        // clip and the start of the fade back in, all behind black.
        yield return new WaitForSeconds(0.25f);
        kingAni.SetInteger("talkModus", 6);
        yield return new WaitForSeconds(0.25f);
        fadeBild.CrossFadeAlpha(0f, 2f, false);
        yield return new WaitForSeconds(1);
        StartCoroutine(FadeButton(true, .3f));
        StartCoroutine(PrintText(TextManager.king[8]));
        // A fixed 5-second window passes before the button hides, independent of how long
        // PrintText takes.
        yield return new WaitForSeconds(5);
        StartCoroutine(FadeButton(false, .3f));
    }

    public void SkeletSpawn()
    {
        
        // TurnierCamAni calls this once, when its cam14 clip starts playing.
        kingAni.SetInteger("talkModus", 7);
        guardSkeleton.gameObject.SetActive(true);
        spielercam.gameObject.GetComponent<TurnierManager>().WechselKampflied();
        StartCoroutine(SkeletAuftritt());
    }

    /// <summary>
    /// As Cutscene3.RitterTalk: after the skeleton's entrance the tournament manager goes on under
    /// full black.
    /// </summary>
    IEnumerator SkeletAuftritt()
    {
        yield return new WaitForSeconds(3);
        FadeOut();
        // The 3-second wait after FadeOut outlasts its 2-second fade; FadeIn then clears the
        // overlay over another 2 seconds.
        yield return new WaitForSeconds(3);
        spielercam.gameObject.GetComponent<TurnierManager>().Scene4Ende();
        FadeIn();
    }

    public IEnumerator Ende()
    {
        // Waiting for the end of the frame lets the current frame finish rendering through cam1
        // before CameraLook is re-enabled and cam1 is switched off.
        yield return new WaitForEndOfFrame();
        spielercam.gameObject.GetComponent<CameraLook>().EnableKamera();
        cam1.enabled = false;
        
    }

    public void FadeOut()
    {
        // FadeOut darkens the overlay to full black and FadeIn clears it, each over 2 seconds;
        // SkeletAuftritt uses both.
        fadeBild.CrossFadeAlpha(1f, 2f, false);
    }

    public void FadeIn()
    {
        fadeBild.CrossFadeAlpha(0f, 2f, false);
    }

    private void Update()
    {

    }

    /// <summary>
    /// Uses the same typing loop as Cutscene3.PrintText: the text is cleared, then one character of
    /// the formatted string is added every CanvasAni.textspeed seconds, so typing takes length
    /// times textspeed.
    /// </summary>
    IEnumerator PrintText(string s)
    {
        s = TextManager.FormatiereText(s);

        btnText.text = string.Empty;
        for (int i = 0; i < s.Length; i++)
        {
            yield return new WaitForSeconds(CanvasAni.textspeed);
            btnText.text += s[i];

        }
    }

    /// <summary>
    /// A private copy of Cutscene3.FadeButton. It re-enables the button's parts, lerps only their
    /// alpha between 0 and 1 over duration, and on fade-out disables them and deactivates the
    /// object.
    /// </summary>
    private IEnumerator FadeButton(bool fadeIn, float duration)
    {
        var button = btn;
        button.gameObject.SetActive(true);

        var counter = 0f;

        var a = 0f;
        var b = 0f;

        if (fadeIn)
        {
            a = 0f;
            b = 1f;
        }
        else
        {
            a = 1f;
            b = 0f;
        }

        Image buttonImage = button.GetComponent<Image>();
        Text buttonText = button.GetComponentInChildren<Text>();

        if (!button.enabled)
        {
            button.enabled = true;
        }
        if (!buttonImage.enabled)
        {
            buttonImage.enabled = true;
        }
        if (!buttonText.enabled)
        {
            buttonText.enabled = true;
        }


        // RGB of the image and text is captured once; each frame writes it back with the new
        // alpha.
        Color buttonColor = buttonImage.color;
        Color textColor = buttonText.color;
        var colorBlock = button.colors;

        while (counter < duration)
        {
            counter += Time.deltaTime;

            // E.g. a fade-out over 0.3 s at 60 fps gives t of about 0.056 and alpha of about 0.94
            // after the first frame; t is clamped, so the final frame gives exactly 0.
            var alpha = Mathf.Lerp(a, b, counter / duration);

            // If transition setting is None or Color Tint, lerp between alpha to 1-x.
            if (button.transition == Selectable.Transition.None || button.transition == Selectable.Transition.ColorTint)
            {
                // Fade the color of the sprite, not the alpha.
                buttonImage.color = new Color(buttonColor.r, buttonColor.g, buttonColor.b, alpha);
                buttonText.color = new Color(textColor.r, textColor.g, textColor.b, alpha);
            }

            // If transition setting is SpriteSwap, also fade the color block.
            else if (button.transition == Selectable.Transition.SpriteSwap)
            {
                // With SpriteSwap, the button's tint colours get the same alpha as the image and
                // are written back through the copied struct below.
                colorBlock.normalColor = new Color(colorBlock.normalColor.r, colorBlock.normalColor.g, colorBlock.normalColor.b, alpha);
                colorBlock.pressedColor = new Color(colorBlock.pressedColor.r, colorBlock.pressedColor.g, colorBlock.pressedColor.b, alpha);
                colorBlock.highlightedColor = new Color(colorBlock.highlightedColor.r, colorBlock.highlightedColor.g, colorBlock.highlightedColor.b, alpha);
                colorBlock.disabledColor = new Color(colorBlock.disabledColor.r, colorBlock.disabledColor.g, colorBlock.disabledColor.b, alpha);

                button.colors = colorBlock;
                buttonImage.color = new Color(buttonColor.r, buttonColor.g, buttonColor.b, alpha);
                buttonText.color = new Color(textColor.r, textColor.g, textColor.b, alpha);
            }
            else
            {
                // Other transitions, such as Animation, change no colours, but the loop still runs
                // to its end and fade-out still hides the button.
                Debug.LogError("Button Transition Type not Supported");
            }

            yield return null;
        }
        // Fade-in leaves the button showing; only fade-out turns it off.
        if (!fadeIn)
        {
            buttonImage.enabled = false;
            buttonText.enabled = false;
            button.enabled = false;
            button.gameObject.SetActive(false);
        }
    }
}
