using System.Collections.Generic;
using UnityEngine;

// On the interface object (tag "GlobalInterfaceController"): keys held with the on-screen buttons, read beside the keyboard.
public class InputInterfaceManager : MonoBehaviour
{
    // key held -> frame it was first read (-1: not read yet)
    private readonly Dictionary<string, int> touches = new Dictionary<string, int>();

    // on-screen button pressed / released (UI pointer events)
    public void PressEventKey(string touche)
    {
        if (!touches.ContainsKey(touche))
        {
            touches[touche] = -1;
        }
    }

    public void ReleaseEventKey(string touche)
    {
        touches.Remove(touche);
    }

    public bool GetEventKey(string touche)
    {
        return enabled && touches.ContainsKey(touche);
    }

    public bool GetEventKeyDown(string touche)
    {
        if (!GetEventKey(touche))
        {
            return false;
        }

        if (touches[touche] < 0)
        {
            touches[touche] = Time.frameCount;
        }

        return touches[touche] == Time.frameCount;
    }

    void OnDisable()
    {
        touches.Clear();
    }
}
