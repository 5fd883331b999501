using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The player camera (tag "Spielercam"): circles the player on a sphere, turned by the axes
/// "Horizontal 2" and "Vertical 2"; it also starts the loading of the next scene.
/// </summary>
public class CameraLook : MonoBehaviour
{
    /// <summary>
    /// Angle from straight above the player, in radians.
    /// </summary>
    public float theta = 1.2566371f;
    /// <summary>
    /// Angle around the player, in radians.
    /// </summary>
    public float phi;
    public float abstand = 4f;
    public float drehGeschwindigkeit = 2f;
    public Ladescreen ladescreen;

    Transform spieler;
    bool kameraAn = true;

    void Start()
    {
        spieler = GameObject.FindGameObjectWithTag("Spieler").transform;
    }

    void Update()
    {
        if (!kameraAn)
        {
            return;
        }
        phi += CrossPlatformInputManager.GetAxis("Horizontal 2") * drehGeschwindigkeit * Time.deltaTime;
        theta = Mathf.Clamp(theta + CrossPlatformInputManager.GetAxis("Vertical 2") * drehGeschwindigkeit * Time.deltaTime, 0.2f, 1.7f);
        Vector3 richtung = new Vector3(Mathf.Sin(theta) * Mathf.Cos(phi), Mathf.Cos(theta), Mathf.Sin(theta) * Mathf.Sin(phi));
        transform.position = spieler.position + richtung * abstand;
        transform.LookAt(spieler.position);
    }

    public void SetView(float phi, float theta)
    {
        this.phi = phi;
        this.theta = theta;
    }

    public void DisableKamera()
    {
        kameraAn = false;
        GetComponent<Camera>().enabled = false;
    }

    public void EnableKamera()
    {
        kameraAn = true;
        GetComponent<Camera>().enabled = true;
    }

    public void LadeScene(string s)
    {
        ladescreen.LadeScene(s);
    }
}
