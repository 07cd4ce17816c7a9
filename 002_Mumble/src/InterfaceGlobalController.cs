using UnityEngine;

// Beside InterfaceMenuController_Android: the player camera is off while the menu is open; the on-screen keys work while the joystick is shown.
public class InterfaceGlobalController : MonoBehaviour
{
    public void set_menu_on(bool on)
    {
        if (on)
        {
            unactivate_camera_player();
        }
        else
        {
            activate_camera_player();
        }
    }

    public void set_joystick_on(bool on)
    {
        GameObject interface_globale = GameObject.FindGameObjectWithTag("GlobalInterfaceController");
        interface_globale.GetComponent<InputInterfaceManager>().enabled = on;
    }

    public void activate_camera_player()
    {
        camera_player().enabled = true;
    }

    public void unactivate_camera_player()
    {
        camera_player().enabled = false;
    }

    private WowCamera_003 camera_player()
    {
        return GetComponent<InterfaceMenuController_Android>().main_camera.GetComponent<WowCamera_003>();
    }
}
