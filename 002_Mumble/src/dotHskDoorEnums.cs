using UnityEngine;
using dotHSK.Robot;

/// <summary>
/// The different modes for the door.
/// </summary>
public enum dotHskDoorMode
{    
    /// <summary>
    /// active door is closed until an input is received. 
    /// </summary>
    active = 1,

    /// <summary>
    /// active door is open until an input is received.
    /// </summary>
    activeOpen = 0,

    /// <summary>
    /// the door cannot be open by input.
    /// </summary>
    blocked = 9,

    /// <summary>
    /// door is permanetly open. (can only be set by door-script)
    /// </summary>
    brokenOpen = 6,

    /// <summary>
    /// door is permanently closed (can only be set by door-script).
    /// </summary>
    brokenClosed = 7,

    /// <summary>
    /// door is inactive, door will be open. ignores inputs. 
    /// </summary>
    inactiveOpen = 4,

    /// <summary>
    /// door is inactive, door will be closed. ignores inputs.
    /// </summary>
    inactiveClosed = 5,
}

/// <summary>
/// Defines the PowerOn Status of the Door.
/// </summary>
public enum dotHskDoorPowerOnStat{
    /// <summary>
    /// Door is closed when power is restored.
    /// </summary>
    blocked = 0,

    /// <summary>
    /// Door becomes active when power is restored.
    /// </summary>
    active = 1,

    /// <summary>
    /// Door returns to its previous stat when power is restored.
    /// </summary>
    previous = 2,
}

/// <summary>
/// The different consoletypes.
/// </summary>
public enum dotHskDoorConsoleTypes{
    /// <summary>
    /// A console with an on and off switch.
    /// </summary>
    powerSwitch,

    /// <summary>
    /// A console with a lock and unlock switch.
    /// </summary>
    blockSwitch,
}

/// <summary>
/// Defines the state of a door.
/// </summary>
public enum dotHskDoorStats{
    /// <summary>
    /// No stats to show.
    /// </summary>
    none = 0,
    /// <summary>
    /// Door is closed.
    /// </summary>
    closed = 1,

    /// <summary>
    /// Door is broken.
    /// </summary>
    broken = 2,

    /// <summary>
    /// Door is switched off.
    /// </summary>
    off = 4,

    /// <summary>
    /// Door is blocked.
    /// </summary>
    blocked = 8,
}
