/*
 * Sets up this object from PlayerPrefs when the scene starts. If gegnerVorhanden is set, it
 * watches gegner1 and gegner2 until both are gone. It then saves LaborGegnerTot, sets the
 * animator's gerettet flag and enables the BoxCollider, which stays off until then. When
 * BuchErhalten is saved, objects named Zauberer, Golem1 or Golem2 have their StehendInteragieren
 * zeilenIndices rewritten from further saved flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonNpc : MonoBehaviour
{
    public GameObject gegner1;
    public GameObject gegner2;
    
    public bool gegnerVorhanden;


    void Start()
    {
        if (PlayerPrefs.GetInt("LaborGegnerTot") > 0)
        {
            if (gegnerVorhanden)
            {
                // The enemies were beaten on an earlier visit, so they are removed and the end
                // state is applied at once.
                Destroy(gegner1);
                Destroy(gegner2);
                gameObject.GetComponent<Animator>().SetBool("gerettet", true);
                gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
        else
        {
            if (gegnerVorhanden)
            {
                // The collider stays off until Update sees both enemies gone.
                gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }

        if (PlayerPrefs.GetInt("BuchErhalten") > 0)
        {
            if (gameObject.name.Equals("Zauberer"))
            {
                // Index 2 is removed before index 0 so that the first removal does not shift the
                // second target; the list needs at least three entries.
                gameObject.GetComponent<StehendInteragieren>().zeilenIndices.RemoveAt(2);
                gameObject.GetComponent<StehendInteragieren>().zeilenIndices.RemoveAt(0);
            }else if (gameObject.name.Equals("Golem1"))
            {
                List<int> list = gameObject.GetComponent<StehendInteragieren>().zeilenIndices;

                list.Clear();
                
                // A missing key reads 0, so an unsaved EisenErhalten picks the four-entry list.
                if (PlayerPrefs.GetInt("EisenErhalten") == 0)
                {
                    list.Add(68);
                    list.Add(69);
                    list.Add(70);
                    list.Add(71);
                }
                else
                {
                    list.Add(72);
                }
                
            }else if (gameObject.name.Equals("Golem2"))
            {
                List<int> list = gameObject.GetComponent<StehendInteragieren>().zeilenIndices;

                list.Clear();

                // Three stages: no EisenErhalten; EisenErhalten without grosserKey; and both.
                if (PlayerPrefs.GetInt("EisenErhalten") == 0)
                {
                    list.Add(73);
                    list.Add(74);
                }
                else if (PlayerPrefs.GetInt("grosserKey") == 0)
                {
                    list.Add(75);
                    list.Add(76);
                    list.Add(77);
                }
                else
                {
                    list.Add(78);
                }
                
            }
        }

    }


    void Update()
    {
        if (!gegnerVorhanden)
        {
            return;
        }
        // Unity's == treats a destroyed object as null, so this becomes true once both enemies are
        // destroyed. It then repeats every frame, writing the same values again.
        if (gegner1 == null && gegner2 == null)
        {
            PlayerPrefs.SetInt("LaborGegnerTot", 1);
            gameObject.GetComponent<Animator>().SetBool("gerettet", true);
            gameObject.GetComponent<BoxCollider>().enabled = true;
        }

    }
}
