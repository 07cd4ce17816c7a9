using UnityEngine;
using dotHSK.Robot;

/// <summary>
/// The different modes for the gate.
/// </summary>
public enum dotHskGateMode
{    
    /// <summary>
    /// active gate is closed until an input is received. 
    /// </summary>
    active = 1,

    /// <summary>
    /// active gate is open until an input is received.
    /// </summary>
    activeOpen = 0,

    /// <summary>
    /// the gate cannot be open by input.
    /// </summary>
    blocked = 9,

    /// <summary>
    /// gate is permanetly open. (can only be set by gate-script)
    /// </summary>
    brokenOpen = 6,

    /// <summary>
    /// gate is permanently closed (can only be set by gate-script).
    /// </summary>
    brokenClosed = 7,

    /// <summary>
    /// gate is inactive, gate will be open. ignores inputs. 
    /// </summary>
    inactiveOpen = 4,

    /// <summary>
    /// gate is inactive, gate will be closed. ignores inputs.
    /// </summary>
    inactiveClosed = 5,
}

/// <summary>
/// Defines the state of a gate.
/// </summary>
public enum dotHskGateStats{
    /// <summary>
    /// No stats to show.
    /// </summary>
    none = 0,
    /// <summary>
    /// Gate is closed.
    /// </summary>
    closed = 1,

    /// <summary>
    /// Gate is broken.
    /// </summary>
    broken = 2,

    /// <summary>
    /// Gate is switched off.
    /// </summary>
    off = 4,

    /// <summary>
    /// Gate is blocked.
    /// </summary>
    blocked = 8,
}
