/*
 * Time of day on the Main Camera: each time has a skybox and a sun angle. next_time moves to the
 * next time of day; launch_time applies the current one to a newly loaded scene, so the time (and
 * the sun) stay the same from scene to scene.
 */
using UnityEngine;

public class SkyboxSwitch : MonoBehaviour
{
    public Material[] skyboxes;
    public Transform soleil;
    public float[] angles_soleil;

    // Kept across scene loads; the camera is rebuilt with each scene.
    private static int heure;

    public void launch_time()
    {
        if (skyboxes == null || skyboxes.Length == 0)
        {
            return;
        }
        heure %= skyboxes.Length;
        RenderSettings.skybox = skyboxes[heure];
        if (soleil != null && angles_soleil != null && heure < angles_soleil.Length)
        {
            soleil.rotation = Quaternion.Euler(angles_soleil[heure], soleil.rotation.eulerAngles.y, 0f);
        }
        Debug.Log("Time of day: " + heure + " (" + skyboxes[heure].name + ")");
    }

    public void next_time()
    {
        heure++;
        launch_time();
    }
}
