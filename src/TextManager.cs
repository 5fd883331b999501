/*
 * Loads localized text lines from Resources into static lists that every caller shares, and wraps
 * text for display. Start must run GuiEinlesen before DialogeEinlesen, because GuiEinlesen picks
 * the language prefix from the system language and DialogeEinlesen builds its asset names from
 * that prefix. Each asset is split into lines and lines shorter than two characters are dropped.
 * For dialogue lines, the hard-coded name is also replaced with the stored player name.
 * FormatiereText works on its own and greedily packs words into lines of at most maxZeichen
 * characters.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextManager : MonoBehaviour
{
	public static List<string> statist;
	public static List<string> vater;
	public static List<string> king;
	public static List<string> door;
	public static List<string> gui;

	/// <summary>
	/// Line width limit for FormatiereText. A single word longer than this still gets a line of its
	/// own and is not split.
	/// </summary>
	private static int maxZeichen = 26;

	/// <summary>
	/// Stays English until GuiEinlesen sets it from the system language.
	/// </summary>
	private static string prefix = "eng";

	void Start () 
	{
		GuiEinlesen ();
		DialogeEinlesen ();
	}

	void Update () 
	{
		
	}

	/// <summary>
	/// Needs the assets prefix plus "Statist", "Vater", "King" and "Door". A missing asset leaves
	/// dialoge null, and the .text access then throws. Each list is rebuilt from scratch, so a
	/// repeat call replaces the earlier contents.
	/// </summary>
	public static void DialogeEinlesen() 
	{
		TextAsset dialoge = Resources.Load (prefix + "Statist") as TextAsset;
		List<string> einlesen = new List<string>(dialoge.text.Split ('\n'));
		statist = new List<string> ();
		for (int i = 0; i < einlesen.Count; i++) 
		{
			// Drops empty lines and lone "\r" characters left by splitting CRLF text on '\n'.
			// Stepping i back keeps the element that slides into slot i from being skipped.
			if (einlesen [i].Length < 2) 
			{
				einlesen.RemoveAt (i);
				i--;
			} 
		}
		for (int i = 0; i < einlesen.Count; i++) 
		{
			// The name is read from PlayerPrefs under "Spielername" at load time, so a later name
			// change needs another call.
			statist.Add (einlesen[i].Replace("Thomas", PlayerPrefs.GetString("Spielername")));
		}
		einlesen.Clear ();


		dialoge = Resources.Load (prefix + "Vater") as TextAsset;
		einlesen = new List<string>(dialoge.text.Split ('\n'));
		vater = new List<string> ();
		for (int i = 0; i < einlesen.Count; i++) 
		{
			if (einlesen [i].Length < 2) 
			{
				einlesen.RemoveAt (i);
				i--;
			} 
		}
		for (int i = 0; i < einlesen.Count; i++) 
		{
			vater.Add (einlesen[i].Replace("Thomas", PlayerPrefs.GetString("Spielername")));
		}
		einlesen.Clear ();

		dialoge = Resources.Load (prefix + "King") as TextAsset;
		einlesen = new List<string>(dialoge.text.Split ('\n'));
		king = new List<string> ();
		for (int i = 0; i < einlesen.Count; i++) 
		{
			if (einlesen [i].Length < 2) 
			{
				einlesen.RemoveAt (i);
				i--;
			} 
		}
		for (int i = 0; i < einlesen.Count; i++) 
		{
			king.Add(einlesen[i].Replace("Thomas", PlayerPrefs.GetString("Spielername")));
		}
		einlesen.Clear ();

		dialoge = Resources.Load (prefix + "Door") as TextAsset;
		einlesen = new List<string>(dialoge.text.Split ('\n'));
		door = new List<string> ();
		for (int i = 0; i < einlesen.Count; i++) 
		{
			if (einlesen [i].Length < 2) 
			{
				einlesen.RemoveAt (i);
				i--;
			} 
		}
		for (int i = 0; i < einlesen.Count; i++) 
		{
			door.Add (einlesen[i].Replace("Thomas", PlayerPrefs.GetString("Spielername")));
		}
		einlesen.Clear ();
	}

	public static void GuiEinlesen() 
	{
		if (Application.systemLanguage == SystemLanguage.German) 
		{
			prefix = "deu";
		} 
		else if (Application.systemLanguage == SystemLanguage.French) 
		{
			prefix = "fra";
		} 
		else if (Application.systemLanguage == SystemLanguage.Spanish) 
		{
			prefix = "esp";
		} 
		else if (Application.systemLanguage == SystemLanguage.Italian) 
		{
			prefix = "ita";
		} 
		else if (Application.systemLanguage == SystemLanguage.Dutch) 
		{
			prefix = "hol";
		} 
		else if (Application.systemLanguage == SystemLanguage.Polish) 
		{
			prefix = "pol";
		} 
		else if (Application.systemLanguage == SystemLanguage.Portuguese) 
		{
			prefix = "por";
		} 
		else 
		{
			prefix = "eng";
		}

		TextAsset dialoge = Resources.Load (prefix + "Gui") as TextAsset;
		gui = new List<string>(dialoge.text.Split ('\n'));
		for (int i = 0; i < gui.Count; i++) 
		{
			if (gui [i].Length < 2) 
			{
				gui.RemoveAt (i);
				i--;
			} 
		}
	}

	/// <summary>
	/// Example with maxZeichen 26: "the quick brown fox jumps over" fills "the quick brown fox
	/// jumps" (25 chars). Adding "over" would need 25+1+4=30, so the line is flushed with "\n", i
	/// steps back, and "over" starts the next line. No trailing newline is added.
	/// </summary>
	public static string FormatiereText(string text)
	{
		string[] words = text.Split (new char[]{ ' ' });
		string rueckgabeText = string.Empty;
		string zeile = string.Empty;
		for (int i = 0; i < words.Length; i++) 
		{
			if (zeile.Length + 1 + words [i].Length <= maxZeichen) 
			{
				if (zeile.Length > 0) 
				{
					zeile = zeile + " " + words [i];
				}
				else 
				{
					zeile = words [i];
				}
			}
			else if (zeile.Length == 0) 
			{
				zeile = words [i];
			}
			else 
			{
				rueckgabeText = rueckgabeText + zeile + "\n";
				zeile = string.Empty;
				i--;
			}
		}
		rueckgabeText = rueckgabeText + zeile;
		return rueckgabeText;
	}
}
