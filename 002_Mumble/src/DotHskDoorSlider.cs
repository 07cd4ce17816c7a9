/*
 * A sliding door: the panel slides by openOffset (local) to open. DotHskDoor pushes its mode with
 * setMode; the broken modes can only be set by the door itself (the scene's initial push, first),
 * and a broken door takes no other mode. In the active modes something entering the trigger
 * reverses the door (active: opens while occupied; activeOpen: closes while occupied).
 */
using UnityEngine;

[ExecuteInEditMode]
public class DotHskDoorSlider : MonoBehaviour
{
    public Transform panel;
    public Vector3 openOffset = new Vector3(2f, 0f, 0f);
    public float speed = 2f;

    private dotHskDoorMode mode = dotHskDoorMode.active;
    private Vector3 closedPosition;
    private bool initialised;
    private int occupants;

    void Awake()
    {
        if (panel == null)
        {
            panel = transform;
        }
        closedPosition = panel.localPosition;
        initialised = true;
    }

    public bool setMode(dotHskDoorMode newMode, bool first)
    {
        bool broken = mode == dotHskDoorMode.brokenOpen || mode == dotHskDoorMode.brokenClosed;
        bool toBroken = newMode == dotHskDoorMode.brokenOpen || newMode == dotHskDoorMode.brokenClosed;
        if (!first && (broken || toBroken))
        {
            return false;
        }
        if (!initialised)
        {
            Awake();
        }
        mode = newMode;
        if (first)
        {
            panel.localPosition = target();
        }
        return true;
    }

    private bool is_open()
    {
        switch (mode)
        {
            case dotHskDoorMode.active: return occupants > 0;
            case dotHskDoorMode.activeOpen: return occupants == 0;
            case dotHskDoorMode.brokenOpen:
            case dotHskDoorMode.inactiveOpen: return true;
            default: return false;
        }
    }

    private Vector3 target()
    {
        return is_open() ? closedPosition + openOffset : closedPosition;
    }

    void Update()
    {
        panel.localPosition = Vector3.MoveTowards(panel.localPosition, target(), speed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        occupants++;
    }

    void OnTriggerExit(Collider other)
    {
        occupants = Mathf.Max(0, occupants - 1);
    }
}
