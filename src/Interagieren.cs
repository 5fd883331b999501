using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something the player can talk to: its line numbers index one of TextManager's lists.
/// </summary>
public class Interagieren : MonoBehaviour
{
    public enum TextListe { Statist, Vater, King, Door }

    public TextListe liste;
    public List<int> zeilenIndices = new List<int>();

    public void SetZeilenIndices(List<int> indices)
    {
        zeilenIndices = indices;
    }

    public List<string> Texte()
    {
        if (liste == TextListe.Vater)
        {
            return TextManager.vater;
        }
        else if (liste == TextListe.King)
        {
            return TextManager.king;
        }
        else if (liste == TextListe.Door)
        {
            return TextManager.door;
        }
        return TextManager.statist;
    }
}
