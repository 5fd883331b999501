/*
 * Acts as a one-shot trap: the first trigger entry by an object tagged Spieler opens both door
 * animators and activates the skeleton.
 */
using UnityEngine;

public class TrapLogik : MonoBehaviour 
{
	bool getriggert;
	public Animator doorL;
	public Animator doorR;
	public GameObject skeleton;

	void Start () 
	{
		getriggert = false;
	}
	
	void Update () 
	{
		
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag.Equals("Spieler") && getriggert == false)
		{
			getriggert = true;
			doorL.SetBool("open", true);
			doorR.SetBool("open", true);
			skeleton.SetActive(true);
		}
	}
}
