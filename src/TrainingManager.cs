/*
 * Runs a scripted tutorial driven by the father's dialogue. Each finished talk with "Vater" arms
 * the next step in a fixed order: camera, walking, attacking, blocking, fight, uncle talk, ending.
 * FixedUpdate polls input for the armed step. On success, a Starte coroutine loads the next line
 * indices into vater.zeilenIndices and forces a talk, and the end of that talk arms the following
 * step. Each step also starts a timer coroutine: if the step is still undone when it runs out, it
 * disarms the step and replays the father's talk, so that talk re-arms the same step. The last
 * steps run fade cutscenes, swap actors and finally load "Haus".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class TrainingManager : MonoBehaviour, IStoryManager
{
	public StehendInteragieren vater;

	private CharAni spieler;

	private CameraLook spielercam;

	public RawImage fadeBild;

	public GameObject laufOnkel;
	public GameObject cam2;
	public GameObject cam3;
	public GameObject vaterKampf;
	public GameObject onkel;

	/// <summary>
	/// Each pair belongs to one step: Check means the step is armed, and Fertig means the player
	/// has performed it.
	/// </summary>
	private bool kameraFertig;
	private bool kameraCheck;

	private bool laufenFertig;
	private bool laufenCheck;

	private bool schlagenFertig;
	private bool schlagenCheck;

	private bool blockenFertig;
	private bool blockenCheck;

	private bool kampf;

	private bool onkelTalk;

	private bool ende;

	void Awake () 
	{
		// On low graphics settings, Standard shaders are swapped before the scene starts.
		if (PlayerPrefs.GetInt("Grafik") < 2)
		{
			ChangeShader ();
		}

		spielercam = this.gameObject.GetComponent<CameraLook> ();
		spieler = GameObject.FindGameObjectWithTag ("Spieler").GetComponent<CharAni> ();
	}

	void Start () 
	{
		StartCoroutine(FadeIn());
	}

	protected IEnumerator FadeIn()
	{
		// Movement stays locked while the overlay fades out. The talk forced after two seconds
		// starts the step chain.
		spieler.laufSperre = true;
		fadeBild.gameObject.SetActive (true);
		fadeBild.CrossFadeAlpha (0f, 2f, false);
		yield return new WaitForSeconds (2f);
		spieler.ForceTalk (vater.gameObject);
	}

	void Update () 
	{			
		
	}

	private void FixedUpdate()
	{
		// Only the first armed but unfinished step is polled, in the fixed step order. Only
		// positive axis values pass the thresholds, so h = -0.5 does not complete the step.
		if (kameraCheck && kameraFertig == false)
		{
			float h = CrossPlatformInputManager.GetAxis ("Horizontal 2");
			float v = CrossPlatformInputManager.GetAxis ("Vertical 2");
			if (h > 0.2f || v > 0.2f)
			{
				kameraFertig = true;
				StartCoroutine (StarteLaufen());
			}
		}
		else if (laufenCheck && laufenFertig == false)
		{
			float h = CrossPlatformInputManager.GetAxis ("Horizontal");
			float v = CrossPlatformInputManager.GetAxis ("Vertical");
			if (h > 0.3f || v > 0.3f)
			{
				laufenFertig = true;
				StartCoroutine (StarteSchlagen());
			}
		}
		else if (schlagenCheck && schlagenFertig == false)
		{
			if (CrossPlatformInputManager.GetButtonDown ("Fire1"))
			{
				schlagenFertig = true;
				StartCoroutine (StarteBlocken());
			}
		}
		else if (blockenCheck && blockenFertig == false)
		{
			if (CrossPlatformInputManager.GetButtonDown ("Fire2"))
			{
				blockenFertig = true;
				StartCoroutine (TrainingEnde());
			}
		}
	}

	/// <summary>
	/// The branches are tested in order, so each "Vater" talk sets only the first flag that is
	/// still false. When a timer resets a Check flag, the next talk lands on that same step again.
	/// </summary>
	public void HatInteragiert (GameObject g)
	{
		if (g.name.Equals ("Vater"))
		{
			if (kameraCheck == false)
			{
				kameraCheck = true;
				spieler.laufSperre = true;
				StartCoroutine (KameraKuller());
			} 
			else if (laufenCheck == false)
			{
				laufenCheck = true;
				StartCoroutine (LaufenKuller());
			}
			else if (schlagenCheck == false)
			{
				schlagenCheck = true;
				StartCoroutine (SchlagenKuller());
			}
			else if (blockenCheck == false)
			{
				blockenCheck = true;
				StartCoroutine (BlockenKuller());
			}
			else if (kampf == false)
			{
				kampf = true;
				StartCoroutine (StarteKampf());
			}
			else if (onkelTalk == false)
			{
				onkelTalk = true;
				StartCoroutine (TalkOnkel());
			}
			else if (ende == false)
			{
				ende = true;
				StartCoroutine (Ende());
			}
		}
		else if (g.name.Equals ("VaterKampf"))
		{
			StartCoroutine (SpawnOnkel());
		}
		else if (g.name.Equals ("Onkel_Npc"))
		{
			StartCoroutine (TalkVater());
		}
	}

	public void InteraktionBegonnen (GameObject g)
	{
		
	}

	/// <summary>
	/// Gives twelve seconds. If kameraFertig is still false, kameraCheck goes back to false and the
	/// father talks again, and the next HatInteragiert restarts this timer.
	/// </summary>
	protected IEnumerator KameraKuller()
	{
		yield return new WaitForSeconds (12f);
		if (kameraFertig == false)
		{
			kameraCheck = false;
			spieler.ForceTalk (vater.gameObject);
		}
	}

	protected IEnumerator StarteLaufen()
	{
		vater.zeilenIndices.Clear ();
		vater.zeilenIndices.Add (26);
		yield return new WaitForSeconds (1f);
		spieler.ForceTalk (vater.gameObject);
	}

	protected IEnumerator LaufenKuller()
	{
		yield return new WaitForSeconds (12f);
		if (laufenFertig == false)
		{
			laufenCheck = false;
			spieler.ForceTalk (vater.gameObject);
		}
	}

	protected IEnumerator StarteSchlagen()
	{
		vater.zeilenIndices.Clear ();
		vater.zeilenIndices.Add (27);
		yield return new WaitForSeconds (1f);
		spieler.ForceTalk (vater.gameObject);
	}

	protected IEnumerator SchlagenKuller()
	{
		yield return new WaitForSeconds (10f);
		if (schlagenFertig == false)
		{
			schlagenCheck = false;
			spieler.ForceTalk (vater.gameObject);
		}
	}

	protected IEnumerator StarteBlocken()
	{
		vater.zeilenIndices.Clear ();
		vater.zeilenIndices.Add (28);
		vater.zeilenIndices.Add (29);
		yield return new WaitForSeconds (3f);
		spieler.ForceTalk (vater.gameObject);
	}

	protected IEnumerator BlockenKuller()
	{
		yield return new WaitForSeconds (10f);
		if (blockenFertig == false)
		{
			blockenCheck = false;
			spieler.ForceTalk (vater.gameObject);
		}
	}

	protected IEnumerator TrainingEnde()
	{
		vater.zeilenIndices.Clear ();
		vater.zeilenIndices.Add (30);
		vater.zeilenIndices.Add (31);
		yield return new WaitForSeconds (3f);
		spieler.ForceTalk (vater.gameObject);
	}

	/// <summary>
	/// The fade to black hides the swap of the father for vaterKampf and the player's teleport. The
	/// camera angles theta and phi are set together with the new rotation. The fade back in is not
	/// awaited.
	/// </summary>
	protected IEnumerator StarteKampf()
	{
		fadeBild.CrossFadeAlpha (1f, 1f, false);
		yield return new WaitForSeconds (1f);
		vater.gameObject.SetActive (false);
		vaterKampf.gameObject.SetActive (true);
		spieler.gameObject.transform.position = new Vector3 (76.29f, 0f, -66.75f);
		spieler.gameObject.transform.rotation = Quaternion.Euler (new Vector3 (0f, -297.968f, 0f));
        spielercam.theta = 1.254765f;
        spielercam.phi = -2.834371f;
		fadeBild.CrossFadeAlpha (0f, 1f, false);
	}

	protected IEnumerator SpawnOnkel()
	{
		yield return new WaitForSeconds (1f);
		fadeBild.CrossFadeAlpha (1f, 1f, false);
		yield return new WaitForSeconds (1f);
		cam2.gameObject.SetActive (true);
        spielercam.DisableKamera();
		laufOnkel.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		fadeBild.CrossFadeAlpha (0f, 1f, false);
		yield return new WaitForSeconds (3f);
		fadeBild.CrossFadeAlpha (1f, 1f, false);
		yield return new WaitForSeconds (1f);
		laufOnkel.gameObject.SetActive (false);
        spielercam.EnableKamera();
        spielercam.gameObject.GetComponent<Camera>().enabled = false;
		cam3.gameObject.SetActive (true);
		vater.gameObject.SetActive (true);
		onkel.gameObject.SetActive (true);
		vater.zeilenIndices.Clear ();
		vater.zeilenIndices.Add (32);
		spieler.WaffeEinstecken ();
		spieler.gameObject.transform.position = new Vector3 (76.29f, 0f, -66.75f);
		spieler.gameObject.transform.rotation = Quaternion.Euler (new Vector3 (0f, -363.272f, 0f));
		fadeBild.CrossFadeAlpha (0f, 1f, false);
		yield return new WaitForSeconds (2f);
		spieler.ForceTalk (vater.gameObject);
	}

	protected IEnumerator TalkOnkel()
	{
		yield return new WaitForSeconds (0.5f);
		spieler.ForceTalk (onkel);
		vater.zeilenIndices.Clear ();
		vater.zeilenIndices.Add (38);
		vater.zeilenIndices.Add (39);
		vater.zeilenIndices.Add (40);
		vater.zeilenIndices.Add (41);
		vater.zeilenIndices.Add (42);
	}

	protected IEnumerator TalkVater()
	{
		yield return new WaitForSeconds (0.5f);
		spieler.ForceTalk (vater.gameObject);
	}

	protected IEnumerator Ende()
	{
		// Stores "Haus" under startScene in PlayerPrefs before the scene load begins.
		PlayerPrefs.SetString ("startScene", "Haus");
		yield return new WaitForSeconds (0.5f);
		fadeBild.CrossFadeAlpha (2f, 1f, false);
		yield return new WaitForSeconds (2f);
		spielercam.LadeScene ("Haus");
	}

	/// <summary>
	/// Through FindObjectsOfType(true), inactive objects are included. Renderer.material gives each
	/// renderer its own material instance, and only those whose shader is named Standard are
	/// changed.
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
