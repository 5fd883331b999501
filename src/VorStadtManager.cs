using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VorStadtManager : MonoBehaviour, IStoryManager
{
	public GameObject dieb1;
	public GameObject dieb2;
	public GameObject zahnrad;
	public GameObject torWache;
	public GameObject torArbeiter;
	public GameObject frau;
	public GameObject tor;
	public GameObject gitter;
	public GameObject spieler;
	public RawImage fadeBild;

	/// <summary>
	/// Static, so it keeps its value across scene loads. Start clears it after use, so the
	/// placement happens once per arrival.
	/// </summary>
	public static bool kommtVonStadt = false;

	private bool mitWacheGeredet;
	private bool mitFrauGeredet;
	private bool diebeGespawnt;
	private bool zahnradGeholt;

	void Start () 
	{
		mitWacheGeredet = false;
		mitFrauGeredet = false;
		spieler = GameObject.FindGameObjectWithTag ("Spieler");
		if (PlayerPrefs.GetInt("Grafik") < 2)
		{
			ChangeShader ();
		}
		// Once the gear has been given, the scene begins with the gate in its repaired state and
		// the guard on line 23.
		if (PlayerPrefs.GetInt ("zahnradGegeben") > 0)
		{
			ZahnradGegeben ();
		}

		if (kommtVonStadt) 
		{
			kommtVonStadt = false;
			CameraLook nCam = GameObject.FindGameObjectWithTag("Spielercam").GetComponent<CameraLook>();
			spieler.transform.position = new Vector3 (-9.118588f, -0.004168272f, 21.80206f);
			spieler.transform.rotation = Quaternion.Euler(new Vector3(0f, -179.022f, 0f));
			nCam.theta = 1.553035f;
			nCam.phi = 1.643804f;
		}
	}

	void Update () 
	{			
		
	}

	public void HatInteragiert (GameObject g)
	{
		if (g.name.Equals ("Zahnrad"))
		{
			ZahnradGeholt ();
		}
		else if (g.name.Equals ("Torwache"))
		{
			// Before the thieves exist, any guard talk spawns them. After that, the guard reacts
			// only once the gear has been picked up.
			if (diebeGespawnt == false) 
			{
				mitWacheGeredet = true;
				SpawnDiebe ();
			}
			else if (zahnradGeholt)
			{
				PlayerPrefs.SetInt ("zahnradGegeben", 1);
				StartCoroutine(TorReparieren());
				// Cleared so that later guard talks do not repeat the repair.
				zahnradGeholt = false;
			}
		}
		else if (g.name.Equals ("Frau")) 
		{
			if (diebeGespawnt == false)
			{
				mitFrauGeredet = true;
				SpawnDiebe ();
			}
		}
	}

	protected IEnumerator TorReparieren()
	{
		spieler.GetComponent<CharAni> ().laufSperre = true;
		fadeBild.gameObject.SetActive (true);
		// Sets the alpha to 0 at once, so the fade to black always starts from transparent. The
		// state swap happens while the screen is black.
		fadeBild.CrossFadeAlpha (0f, 0f, false);
		fadeBild.CrossFadeAlpha (1f, 2f, false);
		yield return new WaitForSeconds (2f);
		ZahnradGegeben ();
		yield return new WaitForSeconds (1f);
		fadeBild.CrossFadeAlpha (0f, 2f, false);
		yield return new WaitForSeconds (2f);
		fadeBild.gameObject.SetActive (false);
		spieler.GetComponent<CharAni> ().laufSperre = false;
	}

	void SpawnDiebe()
	{
		// Both the guard and the woman call this, but the flag makes the thieves and gear appear
		// only once.
		if (diebeGespawnt == false) 
		{
			dieb1.gameObject.SetActive (true);
			dieb2.gameObject.SetActive (true);
			zahnrad.gameObject.SetActive (true);
			diebeGespawnt = true;
		}
	}

	void ZahnradGeholt()
	{
		zahnradGeholt = true;
		// Moves the gear 5 units along its local negative x axis instead of deactivating it.
		zahnrad.transform.Translate (new Vector3 (-5.0f, 0f));
		List<int> nIndices = new List<int> ();
		nIndices.Clear ();
		nIndices.Add (7);
		nIndices.Add (8);
		torWache.GetComponent<Interagieren> ().SetZeilenIndices (nIndices);	
	}

	/// <summary>
	/// Called from Start and in the middle of the fade. It only toggles objects and the guard's
	/// lines, so it has no timing of its own.
	/// </summary>
	void ZahnradGegeben()
	{
		frau.gameObject.SetActive (false);
		torArbeiter.gameObject.SetActive (false);
		gitter.gameObject.SetActive (false);
		tor.gameObject.SetActive (true);
		List<int> nIndices = new List<int> ();
		nIndices.Clear ();
		nIndices.Add (23);
		torWache.GetComponent<Interagieren> ().SetZeilenIndices (nIndices);
	}

	public void InteraktionBegonnen (GameObject g)
	{
		if (g.name.Equals ("Door"))	
		{
			this.gameObject.GetComponent<CameraLook> ().LadeScene ("Haus");
		} 
		else if (g.name.Equals ("Tor")) 
		{
			this.gameObject.GetComponent<CameraLook> ().LadeScene ("Stadt");
		}
	}
	void ChangeShader()
	{
		// On low graphics settings, replaces Standard shaders with Mobile/Diffuse on per-renderer
		// material instances, including inactive objects.
		Shader newShader = Shader.Find ("Mobile/Diffuse");
		Renderer[] renderers =  FindObjectsOfType<Renderer> (true);
		for (int i = 0; i < renderers.Length; i++) 
		{
			if (renderers [i].material.shader.name.Equals ("Standard")) 
			{
				renderers [i].material.shader = newShader;
			}
		}
	}
}
