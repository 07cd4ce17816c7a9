/*
 * Also runs in edit mode. On the first frame and whenever mode changes, it pushes mode to the door
 * slider; a rejected change reverts mode to the last accepted value.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DotHskDoor : MonoBehaviour
{
    public DotHskDoorSlider doorScript;
    public dotHskDoorMode mode = dotHskDoorMode.active;
    private dotHskDoorMode prevMode = dotHskDoorMode.active;
    private bool first = true;

    void Update()
    {
        if (doorScript != null)
        {
            if (prevMode != mode || first)
            {
                if (doorScript.setMode(mode, first)) 
                    prevMode = mode;
                else
                    mode = prevMode;

                first = false;
            }
        }
    }
}
