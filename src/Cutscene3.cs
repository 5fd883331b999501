/*
 * Plays the third cutscene. After a fade to black, the view moves from the player camera to cam1,
 * the king animator gets talkModus 5, and TurnierCamAni.Starte3 runs its camera clips while the
 * king's line is typed into the button. TurnierCamAni later calls RitterSpawn, which shows the
 * ritter object and arms a per-frame check in Update. When the ritter animator reaches talk2,
 * RitterTalk shows that line and fades out. It then hides the ritter, returns control to
 * CameraLook, turns cam1 off and calls TurnierManager.Cutscene3Ende. Starte must run first,
 * because every later step uses the components it caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Cutscene3 : MonoBehaviour
{
    public Button btn;
    public Text btnText;
    public RawImage fadeBild;
    Animator kingAni;
    TurnierCamAni TcamAni;
    public Camera cam1;
    public Camera spielercam;
    public GameObject ritter;
    Animator ritterAni;
    /// <summary>
    /// Set by RitterSpawn and cleared on the first frame the ritter animator is in talk2, so
    /// RitterTalk starts only once per spawn.
    /// </summary>
    bool checkForRitterTalk;

    void Start()
    {
    }

    public void Starte()
    {
        TcamAni = cam1.gameObject.GetComponent<TurnierCamAni>();
        kingAni = gameObject.GetComponent<Animator>();
        ritterAni = ritter.GetComponent<Animator>();
        checkForRitterTalk = false;
        fadeBild.gameObject.SetActive(true);
        // A zero-duration cross-fade makes the overlay transparent at once, so the 2-second fade
        // in AnfangWarten starts from clear and darkens to full black.
        fadeBild.CrossFadeAlpha(0f, 0f, false);
        StartCoroutine(AnfangWarten());
    }

    IEnumerator AnfangWarten()
    {
        fadeBild.CrossFadeAlpha(1f, 2f, false);

        // The cameras are swapped only after the 2-second fade has finished, so the cut is hidden
        // behind black.
        yield return new WaitForSeconds(2);
        cam1.enabled = true;
        spielercam.gameObject.GetComponent<CameraLook>().DisableKamera();
        kingAni.SetInteger("talkModus", 5);
        // TurnierCamAni calls RitterSpawn from its Update once its cam12 clip plays, which
        // continues this sequence.
        TcamAni.Starte3();
        yield return new WaitForSeconds(0.5f);
        fadeBild.CrossFadeAlpha(0f, 2f, false);
        yield return new WaitForSeconds(1);
        StartCoroutine(FadeButton(true, .3f));
        StartCoroutine(PrintText(TextManager.king[7]));
        // The button hides after a fixed 7 seconds whatever the text length; a long line could
        // still be typing when it fades.
        yield return new WaitForSeconds(7);
        StartCoroutine(FadeButton(false, .3f));
    }

    private void Update()
    {
        if (checkForRitterTalk)
        {
            // Checked every frame while the flag is set, on animator layer 0 only.
            if (ritterAni.GetCurrentAnimatorStateInfo(0).IsName("talk2"))
            {
                checkForRitterTalk = false;
                StartCoroutine(RitterTalk());
            }
        }
    }

    public void RitterSpawn()
    {
        ritter.gameObject.SetActive(true);
        checkForRitterTalk = true;
    }

    IEnumerator RitterTalk()
    {
        StartCoroutine(FadeButton(true, .3f));
        StartCoroutine(PrintText(TextManager.statist[50]));
        yield return new WaitForSeconds(7);
        StartCoroutine(FadeButton(false, .3f));
        yield return new WaitForSeconds(1);
        // The overlay goes black before the ritter is deactivated and the cameras are switched;
        // the 3-second wait outlasts the 2-second fade.
        fadeBild.CrossFadeAlpha(1f, 2f, false);
        yield return new WaitForSeconds(3);
        ritter.gameObject.SetActive(false);
        fadeBild.CrossFadeAlpha(0f, 2f, false);
        spielercam.gameObject.GetComponent<CameraLook>().EnableKamera();
        cam1.enabled = false;
        // Called last, after the player camera is live again and cam1 is off.
        spielercam.gameObject.GetComponent<TurnierManager>().Cutscene3Ende();

    }

    public IEnumerator PrintText(string s)
    {
        // Formats the string, clears the text, then appends one character every
        // CanvasAni.textspeed seconds; e.g. 40 characters at 0.05 s each take 2 s.
        s = TextManager.FormatiereText(s);

        btnText.text = string.Empty;
        for (int i = 0; i < s.Length; i++)
        {
            yield return new WaitForSeconds(CanvasAni.textspeed);
            btnText.text += s[i];

        }
    }

    /// <summary>
    /// Lerps only the alpha of the button image and its child text, from 0 to 1 or from 1 to 0,
    /// over duration seconds. On fade-out it then disables those parts and deactivates the button
    /// object.
    /// </summary>
    public IEnumerator FadeButton(bool fadeIn, float duration)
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

        // A fade-out leaves these disabled, so they are switched back on before any new fade can
        // be seen.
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


        // The start colours are read once, so RGB stays fixed and only alpha changes each frame.
        Color buttonColor = buttonImage.color;
        Color textColor = buttonText.color;
        var colorBlock = button.colors;

        while (counter < duration)
        {
            counter += Time.deltaTime;

            // Lerp clamps t to 1, so the last frame lands exactly on b; e.g. duration 0.3 with 0.1
            // s frames gives alphas of about 0.33, 0.67 and 1 on a fade-in.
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
                // ColorBlock is a struct, so the tints are changed on this local copy and written
                // back through button.colors below.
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
                Debug.LogError("Button Transition Type not Supported");
            }

            yield return null;
        }
        // Only fade-out hides the button; fade-in leaves it active and visible.
        if (!fadeIn)
        {
            buttonImage.enabled = false;
            buttonText.enabled = false;
            button.enabled = false;
            button.gameObject.SetActive(false);
        }
    }
}
