/*
 * Sets at scene start which zeilenIndices entries the StehendInteragieren on the same object uses,
 * based on values saved in PlayerPrefs.
 */
using UnityEngine;

public class DoorLogik : MonoBehaviour
{
    StehendInteragieren door;



    void Start()
    {
        door = gameObject.GetComponent<StehendInteragieren>();

        // The key is this object's own name, and a missing key reads 0. A saved value above zero
        // beats both key checks and leaves only entry 0.
        if (PlayerPrefs.GetInt(gameObject.name) > 0)
        {
            door.zeilenIndices.Clear();
            door.zeilenIndices.Add(0);
        }else if (door.zeilenIndices.Contains(1))
        {
            if (PlayerPrefs.GetInt("keys") > 0)
            {
                door.zeilenIndices.Clear();
                door.zeilenIndices.Add(3);
            }
        }else if (door.zeilenIndices.Contains(2))
        {
            if (PlayerPrefs.GetInt("grosserKey") > 0)
            {
                door.zeilenIndices.Clear();
                door.zeilenIndices.Add(3);
            }
        }
    }

    void Update()
    {

    }
}
