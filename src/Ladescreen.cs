/*
 * Loads a scene in the background while a slider shows progress, and activates the scene once
 * loading reaches the point where Unity waits for activation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Ladescreen : MonoBehaviour
{
    public Slider slider;
    public GameObject hintergrund;
    AsyncOperation async;
    bool sperre = true;


    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        if (!sperre)
        {
            // With allowSceneActivation off, progress stops at 0.9, so dividing by 0.9 maps it to
            // 0 to 1; e.g. 0.45 shows 0.5.
            slider.value = async.progress / 0.9f;
            if (async.progress >= 0.9f)
            {
                async.allowSceneActivation = true;
            }
        }
        
    }

    public void LadeScene(string s)
    {
        hintergrund.SetActive(true);
        slider.gameObject.SetActive(true);
        async = SceneManager.LoadSceneAsync(s);
        async.allowSceneActivation = false;
        // Cleared last, so Update reads async only after it has been assigned.
        sperre = false;
    }
}
