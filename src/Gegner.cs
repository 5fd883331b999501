/*
 * Drives one melee enemy. FixedUpdate turns it toward the Spieler-tagged CharAni and picks
 * walking, strafing or attacking by distance, registering with the player through AddGegner while
 * in range. AngriffTimer arms an attack after hitIntervall seconds. SchlagAnfang and SchlagEnde
 * disarm it, called by the SchlagenGegner animator state together with ColOn and ColOff for the
 * weapon collider. Each hit from a Spielerwaffe trigger costs one leben unless the enemy is
 * blocking. At zero the enemy deregisters and reports to the player; the GegnerDeath state later
 * calls SpawnHerz, which drops herz and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gegner : MonoBehaviour
{
    public int leben;
    public int blockWahrscheinlichkeit = 10;
    public int strafeRichtung = 1;
    public int hitIntervall = 5;
    public BoxCollider waffeCol;
    public GameObject herz;
    public GameObject mitte;

    public AudioClip[] clips;

    bool tot;
    CharAni spieler;
    Animator ani;
    AudioSource audi;
    /// <summary>
    /// getroffenSperre1 to 3 lock each player strike number separately for a second. geaddet marks
    /// registration with the player, and timerSperre stops a second AngriffTimer while an attack
    /// cycle is open.
    /// </summary>
    bool getroffenSperre1, getroffenSperre2, getroffenSperre3, geaddet, isBlocking, starteAngriff, timerSperre;

    void Start()
    {
        spieler = GameObject.FindGameObjectWithTag("Spieler").GetComponent<CharAni>();
        foreach (Transform child in transform)
        {
            // Inactive children are destroyed at start, so only active ones remain under the
            // enemy.
            if (!child.gameObject.active)
            {
                Destroy(child.gameObject);
            }
        }
        ani = gameObject.GetComponent<Animator>();
        waffeCol.enabled = false;
        getroffenSperre1 = false;
        getroffenSperre2 = false;
        getroffenSperre3 = false;
        tot = false;
        isBlocking = false;
        starteAngriff = false;
        timerSperre = false;
        audi = gameObject.GetComponent<AudioSource>();
    }

    IEnumerator AngriffTimer()
    {
        timerSperre = true;
        // After hitIntervall seconds (5 by default), the next FixedUpdate walks in and swings;
        // timerSperre stays set until SchlagEnde.
        yield return new WaitForSeconds(hitIntervall);
        starteAngriff = true;

    }

    void OnTriggerEnter(Collider other)
    {
        if (tot)
        {
            return;
        }

        if (other.gameObject.tag.Equals("Spielerwaffe"))
        {
            Getroffen();
        }
    }

    void Update()
    {
       
    }

    void Getroffen()
    {
        // A blocked hit only plays clips[3]; it deals no damage and sets no lock.
        if (isBlocking)
        {
            audi.clip = clips[3];
            audi.Play();
            return;
        }
        // Each strike number can hurt once per second. A repeat hit with the same schlagNr inside
        // that second is ignored, while a different number still counts.
        if (!getroffenSperre1 && spieler.schlagNr == 1)
        {
            getroffenSperre1 = true;
            ani.SetBool("getroffen", true);
            GetDamage();
            StartCoroutine(RemoveGetroffenSperre(1));
        }
        else if (!getroffenSperre2 && spieler.schlagNr == 2)
        {
            getroffenSperre2 = true;
            ani.SetBool("getroffen", true);
            GetDamage();
            StartCoroutine(RemoveGetroffenSperre(2));
        }
        else if (!getroffenSperre3 && spieler.schlagNr == 3)
        {
            getroffenSperre3 = true;
            ani.SetBool("getroffen", true);
            GetDamage();
            StartCoroutine(RemoveGetroffenSperre(3));
        }
        
        
    }

    void GetDamage()
    {
        leben--;
        // The integer Random.Range excludes its upper bound, so 0 to 298 divided by 100 gives 0, 1
        // or 2; e.g. 250 picks clips[2]. clips[3] stays reserved for the block sound.
        audi.clip = clips[Random.Range(0,299 )/100];
        audi.Play();
        // Death happens once, because tot makes OnTriggerEnter and FixedUpdate return early from
        // then on.
        if (leben <= 0)
        {
            ani.SetBool("tot", true);
            tot = true;
            spieler.RemoveGegner(this);
            geaddet = false;
            spieler.GegnerBesiegt(gameObject);
        }
    }

    public void ColOn()
    {
        waffeCol.enabled = true;
    }

    public void ColOff()
    {
        waffeCol.enabled = false;
    }

    public void SchlagAnfang()
    {
        starteAngriff = false;
        ani.SetBool("schlagen", false);
    }

    public void SchlagEnde()
    {
        timerSperre = false;
    }

    public void SpawnHerz()
    {
        // Without mitte, no heart spawns and the object is not destroyed.
        if (mitte != null)
        {
            Instantiate(herz, mitte.transform.position, Quaternion.Euler(-90,0,0));
            StartCoroutine(Warte());
        }
    }

    IEnumerator Warte()
    {
        // The 0.2 s delay starts after the heart has been instantiated.
        yield return new WaitForSeconds(.2f);
        Destroy(gameObject);
    }
    void FixedUpdate()
    {
        if (tot)
        {
            return;
        }
        gameObject.transform.LookAt(spieler.gameObject.transform.position);

        float distanz = Vector3.Distance(spieler.gameObject.transform.position, gameObject.transform.position);

        // An armed attack overrides the distance bands: the enemy approaches until within 1 unit,
        // then sets schlagen.
        if (starteAngriff)
        {
            if (distanz > 1)
            {
                ani.SetInteger("strafe", 0);
                ani.SetBool("laufen", true);
            }
            else
            {
                ani.SetBool("laufen", false);
                ani.SetInteger("strafe", 0);
                ani.SetBool("schlagen", true);
            }

        }
        else if (distanz > 2.5f && distanz < 10)
        {
            // Between 2.5 and 10 units the enemy walks in. AddGegner is called on every physics
            // step until geaddet is set, which this class does only in VonSpielerGeaddet.
            if (!geaddet)
            {
                spieler.AddGegner(this);
            }
            ani.SetBool("laufen", true);
            ani.SetInteger("strafe",0);
            
        }
        else if (distanz < 2)
        {
            // Under 2 units the enemy strafes in strafeRichtung and starts the attack timer.
            // Between 2 and 2.5 units no branch runs, so the animator keeps its last state.
            if (!timerSperre)
            {
                StartCoroutine(AngriffTimer());
            }
            if (ani.GetInteger("strafe") == 0)
            {
                ani.SetInteger("strafe", strafeRichtung);
            }
            ani.SetBool("laufen", false);
        }
        else if (geaddet && distanz > 10)
        {
            // Beyond 10 units a registered enemy deregisters.
            geaddet = false;
            spieler.RemoveGegner(this);
        }
        
    }

    IEnumerator RemoveGetroffenSperre(int i)
    {
        // After one second, only the lock for the given strike number is cleared.
        yield return new WaitForSeconds(1.0f);

        if (i == 1)
        {
            getroffenSperre1 = false;
        }
        else if (i == 2)
        {
            getroffenSperre2 = false;
        }
        if (i == 3)
        {
            getroffenSperre3 = false;
        }

    }

    public void VonSpielerGeaddet()
    {
        geaddet = true;
    }

    public void StartBlock()
    {
        // Random.Range(1, 101) gives 1 to 100, so blockWahrscheinlichkeit acts as a percentage;
        // with 10, rolls of 1 to 10 block.
        int ablock = Random.Range(1, 101);

        if (ablock <= blockWahrscheinlichkeit)
        {
            isBlocking = true;
            ani.SetInteger("strafe", 0);
            ani.SetBool("laufen", false);
            ani.SetBool("blocken", true);
        }
        
    }

    public void EndBlock()
    {
        // Clears the block whether or not StartBlock's roll succeeded.
        isBlocking = false;
        ani.SetBool("blocken", false);
    }
}
