/*
 * Runs a tournament in three enemy waves: gegner 0 to 2, then gegner 3, then gegner 4 to 7. Each
 * wave follows a cutscene, and its Gegner AI is enabled after a short delay. HatInteragiert
 * records defeats by object name in gegnerTot and, through one-shot flags, starts cutscene 3,
 * cutscene 4 or the ending once a wave is cleared. After each cutscene, the public Ende methods
 * place the player, set the camera view and re-enable movement. Interacting with kingEnde stores
 * "Graveyard" as the start scene and loads it.
 */
using System.Collections;
using UnityEngine;

public class TurnierManager : MonoBehaviour, IStoryManager
{
	public GameObject[] gegner;
	public GameObject[] gegnerUnbewaffnet;
	public GameObject kingEnde;
	public GameObject bodyguardEnde;
	public GameObject bodyguard;

	public Cutscene2 scene2;
	public Cutscene3 scene3;
	public Cutscene4 scene4;

	private GameObject spieler;
	public AudioSource lieder;
	public AudioClip kampfLied;
	public AudioClip kampfLied2;
	public AudioClip turnierLied;

	/// <summary>
	/// Holds one entry per enemy; the index is the number in the object name minus one.
	/// </summary>
	bool[] gegnerTot = new bool[8];

	/// <summary>
	/// Static, so it keeps its value across scene reloads within the running game. Once the first
	/// wave has started, a reload skips cutscene 2.
	/// </summary>
	static bool skipScene2 = false;

	private Vector3 gegner4Pos;
	private bool cutscene3Starten;
	private bool cutscene4Starten;
	private bool endeStarten;

	void Start () 
	{
		DeleteColliders ();
		if (PlayerPrefs.GetInt("Grafik") < 2)
		{
			ChangeShader ();
		}
		gegner [0].SetActive (false);
		gegner [1].SetActive (false);
		gegner [2].SetActive (false);
		// These flags start true and are cleared when their event fires, so each event runs at
		// most once.
		cutscene3Starten = true;
		cutscene4Starten = true;
		endeStarten = true;
		spieler = GameObject.FindGameObjectWithTag ("Spieler");
		spieler.GetComponent<CharAni> ().laufSperre = true;
		if (skipScene2) 
		{
			Cutscene2Ende ();
		}
		else
		{
			scene2.Starte ();
		}
	}

	void Update () 
	{			
		
	}

	public void Cutscene2Ende()
	{
		skipScene2 = true;
		gegner [0].SetActive (true);
		gegner [1].SetActive (true);
		gegner [2].SetActive (true);
		// The enemies appear with their AI off, and Cutscene2EndeWarten turns it on after 3
		// seconds. The gegnerUnbewaffnet objects are destroyed at the same time.
		gegner [0].GetComponent<Gegner> ().enabled = false;
		gegner [1].GetComponent<Gegner> ().enabled = false;
		gegner [2].GetComponent<Gegner> ().enabled = false;
		Destroy (gegnerUnbewaffnet [0]);
		Destroy (gegnerUnbewaffnet [1]);
		Destroy (gegnerUnbewaffnet [2]);
		spieler.transform.LookAt (new Vector3 (gegner [2].transform.position.x, 0f, gegner [2].transform.position.z));
		this.gameObject.GetComponent<CameraLook> ().SetView (0f, 1.2566371f);
		StartCoroutine (Cutscene2EndeWarten ());
	}

	/// <summary>
	/// Places the fourth enemy with its AI off and moves the player to the fixed arena spot, facing
	/// it.
	/// </summary>
	public void Cutscene3Ende()
	{
		gegner [3].SetActive (true);
		gegner [3].GetComponent<Gegner> ().enabled = false;
		spieler.transform.position = new Vector3 (-28f, 0.05f, 7.7f);
		spieler.transform.LookAt (new Vector3 (gegner [3].transform.position.x, 0f, gegner [3].transform.position.z));
		this.gameObject.GetComponent<CameraLook> ().SetView (0f, 1.2566371f);
		StartCoroutine (Cutscene3EndeWarten ());
	}

	protected IEnumerator Cutscene2EndeWarten()
	{
		// Music starts and movement unlocks after 1.5 seconds, but the three enemies' AI starts
		// only another 1.5 seconds later.
		yield return new WaitForSeconds (1.5f);
		lieder.clip = kampfLied;
		lieder.Play ();
		lieder.loop = true;
		spieler.GetComponent<CharAni> ().laufSperre = false;
		yield return new WaitForSeconds (1.5f);
		gegner [0].GetComponent<Gegner> ().enabled = true;
		gegner [1].GetComponent<Gegner> ().enabled = true;
		gegner [2].GetComponent<Gegner> ().enabled = true;
	}

	protected IEnumerator Cutscene3EndeWarten()
	{
		yield return new WaitForSeconds (1.5f);
		spieler.GetComponent<CharAni> ().laufSperre = false;
		gegner [3].GetComponent<Gegner> ().enabled = true;
		// Stored when the fourth fight starts. Ende uses it to turn the player toward that spot.
		gegner4Pos = gegner [3].transform.position;
	}

	/// <summary>
	/// Removes Collider components, not their objects, from every active object whose tag is not on
	/// the keep list. FindObjectsOfType without arguments skips inactive objects, so objects
	/// activated later keep their colliders.
	/// </summary>
	void DeleteColliders()
	{
		Collider[] colliders = FindObjectsOfType<Collider> ();
		int n = colliders.Length;
		for (int i = 0; i < n; i++) 
		{
			if (colliders[i].gameObject.tag.Equals("ColliderBehalten") == false && colliders[i].gameObject.tag.Equals("Spieler") == false 
				&& colliders[i].gameObject.tag.Equals("Spielerwaffe") == false && colliders[i].gameObject.tag.Equals("Gegner") == false 
				&& colliders[i].gameObject.tag.Equals("Gegnerwaffe") == false) 
			{
				Destroy (colliders [i]);
			}
		}
	}

	public void InteraktionBegonnen (GameObject g)		 
	{
	}

	public void HatInteragiert (GameObject g)
	{
		if (g.name.Equals ("Gegner1")) 
		{
			gegnerTot [0] = true;
		} 
		else if (g.name.Equals ("Gegner2")) 
		{
			gegnerTot [1] = true;
		} 
		else if (g.name.Equals ("Gegner3")) 
		{
			gegnerTot [2] = true;
		} 
		else if (g.name.Equals ("Gegner4")) 
		{
			gegnerTot [3] = true;
		} 
		else if (g.name.Equals ("Gegner5")) 
		{
			gegnerTot [4] = true;
		} 
		else if (g.name.Equals ("Gegner6")) 
		{
			gegnerTot [5] = true;
		} 
		else if (g.name.Equals ("Gegner7")) 
		{
			gegnerTot [6] = true;
		} 
		else if (g.name.Equals ("Gegner8")) 
		{
			gegnerTot [7] = true;
		} 

		// The else-if chain fires at most one event per call. Once a wave's flag is cleared its
		// condition fails and the next branch is tested. For example, with gegnerTot[0..3] true
		// and cutscene3Starten false, the fourth enemy's defeat reaches Scene4Starten.
		if (gegnerTot [0] && gegnerTot [1] && gegnerTot [2] && cutscene3Starten) 
		{
			cutscene3Starten = false;
			StartCoroutine (Scene3Starten ());
		}
		else if (gegnerTot [3] && cutscene4Starten) 
		{
			cutscene4Starten = false;
			StartCoroutine (Scene4Starten ());
		}
		else if (gegnerTot [4] && gegnerTot [5] && gegnerTot [6] && gegnerTot [7] && endeStarten) 
		{
			endeStarten = false;
			StartCoroutine (Ende ());
		}

		// Checked apart from the chain, so it runs even when the name matched no enemy.
		if (g.name.Equals ("kingEnde")) 
		{
			PlayerPrefs.SetString ("startScene", "Graveyard");
			StartCoroutine (LoadScene ());
		}
	}

	protected IEnumerator LoadScene()
	{
		scene4.FadeOut ();
		yield return new WaitForSeconds (2f);
		lieder.Stop ();
		yield return new WaitForSeconds (1f);
		this.gameObject.GetComponent<CameraLook> ().LadeScene ("Graveyard");
	}

	/// <summary>
	/// After the fade out, the spectators are destroyed, the bodyguard is hidden and the scene4
	/// object is moved 10 units down. The end king and bodyguard are then shown and the player is
	/// repositioned, before the music switches and scene4 fades back in.
	/// </summary>
	protected IEnumerator Ende()
	{
		yield return new WaitForSeconds (3f);
		scene4.FadeOut ();
		yield return new WaitForSeconds (2f);
		GameObject[] zuschauer = GameObject.FindGameObjectsWithTag ("Zuschauer");
		foreach (GameObject z in zuschauer) 
		{
			Destroy (z);
		}
		bodyguard.gameObject.SetActive (false);
		scene4.gameObject.transform.Translate (new Vector3 (0f, -10f, 0f));
		kingEnde.SetActive (true);
		bodyguardEnde.SetActive (true);
		spieler.transform.position = new Vector3 (-28f, 0.05f, 7.7f);
		spieler.transform.LookAt (new Vector3 (gegner4Pos.x, 0f, gegner4Pos.z));
		this.gameObject.GetComponent<CameraLook> ().SetView (0f, 1.2566371f);
		kingEnde.gameObject.SetActive (true);
		bodyguardEnde.gameObject.SetActive (true);
		yield return new WaitForSeconds (2f);
		this.gameObject.GetComponent<AudioSource> ().Stop ();
		lieder.Stop ();
		lieder.clip = turnierLied;
		lieder.Play ();
		scene4.FadeIn ();
	}

	protected IEnumerator Scene3Starten()
	{
		yield return new WaitForSeconds (3f);
		spieler.GetComponent<CharAni> ().laufSperre = true;
		scene3.Starte ();
	}

	protected IEnumerator Scene4Starten()
	{
		// Waits 3 seconds after the defeat before locking movement and starting the cutscene.
		yield return new WaitForSeconds (3f);
		spieler.GetComponent<CharAni> ().laufSperre = true;
		scene4.Starte ();
	}

	public void Scene4Ende()
	{
		spieler.GetComponent<CharAni> ().laufSperre = false;
		gegner [4].gameObject.SetActive (true);
		gegner [5].gameObject.SetActive (true);
		gegner [6].gameObject.SetActive (true);
		gegner [7].gameObject.SetActive (true);
		spieler.transform.position = new Vector3 (-28f, 0.05f, 7.7f);
		spieler.transform.LookAt (new Vector3 (gegner [4].transform.position.x, 0f, gegner [4].transform.position.z));
		this.gameObject.GetComponent<CameraLook> ().SetView (0f, 1.2566371f);
		// Started on scene4, so the coroutine runs under that component instead of this one.
		scene4.StartCoroutine (scene4.Ende ());
	}

	public void WechselKampflied()
	{
		// Lowers this object's own AudioSource to 0.5 while lieder switches to kampfLied2.
		this.gameObject.GetComponent<AudioSource> ().volume = 0.5f;
		lieder.Stop ();
		lieder.clip = kampfLied2;
		lieder.Play ();
	}

	/// <summary>
	/// Uses the same Standard-to-Mobile/Diffuse swap for low graphics settings, including inactive
	/// renderers.
	/// </summary>
	void ChangeShader()
	{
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
