using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialogue box of the player's talks.
/// </summary>
public class CanvasAni : MonoBehaviour
{
    /// <summary>
    /// Seconds a character takes to appear.
    /// </summary>
    public static float textspeed = 0.05f;

    public Text text;

    public void Zeige(string s)
    {
        text.gameObject.SetActive(true);
        StartCoroutine(PrintText(s));
    }

    public void Schliesse()
    {
        text.gameObject.SetActive(false);
    }

    /// <summary>
    /// Types one character per textspeed seconds, as the cutscenes do.
    /// </summary>
    IEnumerator PrintText(string s)
    {
        text.text = string.Empty;
        for (int i = 0; i < s.Length; i++)
        {
            yield return new WaitForSeconds(textspeed);
            text.text += s[i];
        }
    }
}
